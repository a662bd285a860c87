<%@ Page Title="Usuário de Agente" Language="C#" MasterPageFile="~/Library/MasterPages/Cadastro.master" Inherits="ObroLor.Backoffice.Web.Pages.Agente.Usuario.CadAgenteUsuario" %>

<asp:Content ID="Toolbar" ContentPlaceHolderID="CadastroMenuToolbar" runat="server">
    <dx:ASPxMenu ID="menuToolbar" runat="server" OnItemClick="menuToolbar_ItemClick">
        <Items>
            <dx:MenuItem Name="SalvarNovo" Text="Salvar e Novo" />
            <dx:MenuItem Name="SalvarVoltar" Text="Salvar e Voltar" />
            <dx:MenuItem Name="Voltar" Text="Voltar" />
        </Items>
    </dx:ASPxMenu>
</asp:Content>

<asp:Content ID="Conteudo" ContentPlaceHolderID="CadastroContent" runat="server">
    <dx:ASPxFormLayout ID="frmCadastro" runat="server" ColCount="2">
        <Items>
            <dx:LayoutItem FieldName="Agente_Id" Caption="Agente">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxComboBox ID="ddlIdAgente" runat="server" TextField="Pessoa" ValueField="Agente_Id" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
            <dx:LayoutItem FieldName="Nome" Caption="Nome">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxTextBox ID="txtNome" runat="server" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
            <dx:LayoutItem FieldName="CPF" Caption="CPF">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxTextBox ID="txtCPF" runat="server"><MaskSettings Mask="00000000000" ShowHints="true" /></dx:ASPxTextBox>
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
            <dx:LayoutItem FieldName="CNPJ" Caption="CNPJ">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxTextBox ID="txtCNPJ" runat="server"><MaskSettings Mask="00000000000000" ShowHints="true" /></dx:ASPxTextBox>
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
            <dx:LayoutItem FieldName="Email" Caption="E-mail">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxTextBox ID="txtEmail" runat="server" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
            <dx:LayoutItem FieldName="Celular" Caption="Celular">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxTextBox ID="txtFoneCel" runat="server" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
            <dx:LayoutItem FieldName="Ativo" ShowCaption="False">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxCheckBox ID="chAtivo" runat="server" Text="Ativo" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
        </Items>
    </dx:ASPxFormLayout>
</asp:Content>
