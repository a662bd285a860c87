<%@ Page Title="Usuários de Agentes" Language="C#" MasterPageFile="~/Library/MasterPages/Consulta.master" Inherits="ObroLor.Backoffice.Web.Pages.Agente.Usuario.ConAgenteUsuario" %>

<asp:Content ID="Toolbar" ContentPlaceHolderID="ConsultaToolbar" runat="server">
    <dx:ASPxMenu ID="PageToolbar" runat="server" OnItemClick="PageToolbar_ItemClick">
        <Items>
            <dx:MenuItem Name="Incluir" Text="Incluir" />
            <dx:MenuItem Name="Alterar" Text="Alterar" />
            <dx:MenuItem Name="Visualizar" Text="Visualizar" />
            <dx:MenuItem Name="Excluir" Text="Excluir" />
            <dx:MenuItem Name="Atualizar" Text="Atualizar" />
            <dx:MenuItem Name="Senha" Text="Redefinir Senha" />
        </Items>
    </dx:ASPxMenu>
</asp:Content>

<asp:Content ID="Conteudo" ContentPlaceHolderID="ConsultaContent" runat="server">
    <dx:ASPxSplitter ID="splitter" runat="server" Orientation="Vertical">
        <Panes>
            <dx:SplitterPane Name="Filtro" Size="60px">
                <ContentCollection>
                    <dx:SplitterContentControl runat="server">
                        <dx:ASPxFormLayout ID="frmFiltro" runat="server">
                            <Items>
                                <dx:LayoutItem FieldName="Agente_Id" Caption="Agente">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxComboBox ID="ddlIdAgente" runat="server" TextField="Pessoa" ValueField="Agente_Id" OnButtonClick="ddlIdAgente_ButtonClick">
                                                <Buttons><dx:EditButton /></Buttons>
                                            </dx:ASPxComboBox>
                                        </dx:LayoutItemNestedControlContainer>
                                    </LayoutItemNestedControlCollection>
                                </dx:LayoutItem>
                            </Items>
                        </dx:ASPxFormLayout>
                    </dx:SplitterContentControl>
                </ContentCollection>
            </dx:SplitterPane>
            <dx:SplitterPane Name="Grade">
                <ContentCollection>
                    <dx:SplitterContentControl runat="server">
                        <dx:ASPxGridView ID="grdConsulta" runat="server" KeyFieldName="Usuario_Id">
                            <Columns>
                                <dx:GridViewDataTextColumn FieldName="Usuario_Id" Caption="Código" />
                                <dx:GridViewDataTextColumn FieldName="Nome" Caption="Nome" />
                                <dx:GridViewDataTextColumn FieldName="CPFCNPJ" Caption="CPF/CNPJ" />
                                <dx:GridViewDataTextColumn FieldName="Email" Caption="E-mail" />
                                <dx:GridViewDataTextColumn FieldName="Celular" Caption="Celular" />
                                <dx:GridViewDataTextColumn FieldName="Agente" Caption="Agente" />
                                <dx:GridViewDataTextColumn FieldName="Ativo" Caption="Ativo" />
                            </Columns>
                            <SettingsPager PageSize="20" />
                        </dx:ASPxGridView>
                    </dx:SplitterContentControl>
                </ContentCollection>
            </dx:SplitterPane>
        </Panes>
    </dx:ASPxSplitter>
</asp:Content>
