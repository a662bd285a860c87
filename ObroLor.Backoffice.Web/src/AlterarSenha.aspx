<%@ Page Language="C#" MasterPageFile="~/Library/MasterPages/Cadastro.master" Inherits="ObroLor.Backoffice.Web.AlterarSenha" %>
<asp:Content ContentPlaceHolderID="CadastroMenuToolbar" runat="server">
    <dx:ASPxMenu ID="menuToolbar" runat="server" OnItemClick="menuToolbar_ItemClick">
        <Items>
            <dx:MenuItem Name="Confirmar" Text="Confirmar" />
            <dx:MenuItem Name="Voltar" Text="Voltar" />
        </Items>
    </dx:ASPxMenu>
</asp:Content>
<asp:Content ContentPlaceHolderID="CadastroContent" runat="server">
    <dx:ASPxFormLayout ID="frmCadastro" runat="server">
        <Items>
            <dx:LayoutGroup Caption="Alterar senha">
                <Items>
                    <dx:LayoutItem FieldName="Senha" Caption="Nova senha">
                        <LayoutItemNestedControlCollection>
                            <dx:LayoutItemNestedControlContainer runat="server">
                                <dx:ASPxButtonEdit ID="txtSenha" runat="server" Password="true" />
                            </dx:LayoutItemNestedControlContainer>
                        </LayoutItemNestedControlCollection>
                    </dx:LayoutItem>
                    <dx:LayoutItem FieldName="Confirmar" Caption="Confirme a senha">
                        <LayoutItemNestedControlCollection>
                            <dx:LayoutItemNestedControlContainer runat="server">
                                <dx:ASPxButtonEdit ID="txtConfirmar" runat="server" Password="true" />
                                <dx:ASPxLabel ID="lbMessagePassword" runat="server" />
                            </dx:LayoutItemNestedControlContainer>
                        </LayoutItemNestedControlCollection>
                    </dx:LayoutItem>
                </Items>
            </dx:LayoutGroup>
        </Items>
    </dx:ASPxFormLayout>
</asp:Content>
