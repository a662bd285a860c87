<%@ Page Language="C#" MasterPageFile="~/Library/MasterPages/Cadastro.master" Inherits="ObroLor.Backoffice.Web.Pages.Agente.CadAgente" %>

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
    <dx:ASPxFormLayout ID="frmCadastro" runat="server" ColCount="2">
        <Items>
            <dx:LayoutItem FieldName="AgenteTipo_Id" Caption="Tipo">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxComboBox ID="ddlTipo" runat="server" Width="300px" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
            <dx:LayoutItem FieldName="IdPessoa" Caption="Pessoa">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxComboBox ID="ddlIdPessoa" runat="server" Width="300px" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
            <dx:LayoutItem FieldName="Celular" Caption="Celular">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxTextBox ID="txtFoneCel" runat="server" Width="300px" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
            <dx:LayoutItem FieldName="Email" Caption="E-mail">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxTextBox ID="txtEmail" runat="server" Width="300px" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
            <dx:LayoutItem FieldName="Observacao" Caption="Observação">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxMemo ID="txtObs" runat="server" Width="300px" Height="80px" />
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
