<%@ Page Language="C#" MasterPageFile="~/Library/MasterPages/Cadastro.master" Inherits="ObroLor.Backoffice.Web.Pages.Agente.Tipo.CadAgenteTipo" %>

<asp:Content ContentPlaceHolderID="CadastroMenuToolbar" runat="server">
    <dx:ASPxMenu ID="menuToolbar" runat="server" OnItemClick="menuToolbar_ItemClick">
        <Items>
            <dx:MenuItem Name="SalvarNovo" Text="Salvar e Novo" />
            <dx:MenuItem Name="SalvarVoltar" Text="Salvar e Voltar" />
            <dx:MenuItem Name="Voltar" Text="Voltar" />
        </Items>
    </dx:ASPxMenu>
</asp:Content>

<asp:Content ContentPlaceHolderID="CadastroContent" runat="server">
    <dx:ASPxFormLayout ID="frmCadastro" runat="server" ColCount="1">
        <Items>
            <dx:LayoutItem FieldName="Nome" Caption="Nome">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxTextBox ID="txtNome" runat="server" Width="300px" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
            <dx:LayoutItem FieldName="Situacao" Caption="Situação" ShowCaption="False">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxCheckBox ID="chStatus" runat="server" Text="Ativo" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
        </Items>
    </dx:ASPxFormLayout>
</asp:Content>
