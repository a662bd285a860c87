<%@ Page Language="C#" MasterPageFile="~/Library/MasterPages/Consulta.master" Inherits="ObroLor.Backoffice.Web.Pages.Caixa.ConCaixa" %>

<asp:Content ContentPlaceHolderID="ConsultaToolbar" runat="server">
    <dx:ASPxMenu ID="PageToolbar" runat="server" OnItemClick="PageToolbar_ItemClick">
        <Items>
            <dx:MenuItem Name="Atualizar" Text="Atualizar" />
            <dx:MenuItem Name="Imprimir" Text="Imprimir" />
        </Items>
    </dx:ASPxMenu>
</asp:Content>

<asp:Content ContentPlaceHolderID="ConsultaContent" runat="server">
    <dx:ASPxSplitter ID="splitter" runat="server" Orientation="Vertical">
        <Panes>
            <dx:SplitterPane Name="Filtro" Size="170px">
                <ContentCollection>
                    <dx:SplitterContentControl runat="server">
                        <dx:ASPxFormLayout ID="frmFiltro" runat="server" ColCount="3">
                            <Items>
                                <dx:LayoutItem FieldName="DataIni" Caption="Abertura de">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxDateEdit ID="txtDataIni" runat="server" EditFormatString="dd/MM/yyyy HH:mm" OnButtonClick="txtDataIni_ButtonClick">
                                                <Buttons><dx:EditButton /></Buttons>
                                            </dx:ASPxDateEdit>
                                        </dx:LayoutItemNestedControlContainer>
                                    </LayoutItemNestedControlCollection>
                                </dx:LayoutItem>
                                <dx:LayoutItem FieldName="DataFin" Caption="Até">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxDateEdit ID="txtDataFin" runat="server" EditFormatString="dd/MM/yyyy HH:mm" OnButtonClick="txtDataFin_ButtonClick">
                                                <Buttons><dx:EditButton /></Buttons>
                                            </dx:ASPxDateEdit>
                                        </dx:LayoutItemNestedControlContainer>
                                    </LayoutItemNestedControlCollection>
                                </dx:LayoutItem>
                                <dx:LayoutItem FieldName="Status" Caption="Status">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxComboBox ID="ddlStatus" runat="server" OnButtonClick="ddlStatus_ButtonClick">
                                                <Buttons><dx:EditButton /></Buttons>
                                            </dx:ASPxComboBox>
                                        </dx:LayoutItemNestedControlContainer>
                                    </LayoutItemNestedControlCollection>
                                </dx:LayoutItem>
                                <dx:LayoutItem FieldName="AgenteTipo" Caption="Tipo(s) de Agente">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxGridLookup ID="grdAgenteTipo" runat="server" KeyFieldName="AgenteTipo_Id" SelectionMode="Multiple" OnButtonClick="grdAgenteTipo_ButtonClick">
                                                <Columns><dx:GridViewDataTextColumn FieldName="Nome" Caption="Tipo de Agente" /></Columns>
                                                <Buttons><dx:EditButton /></Buttons>
                                            </dx:ASPxGridLookup>
                                        </dx:LayoutItemNestedControlContainer>
                                    </LayoutItemNestedControlCollection>
                                </dx:LayoutItem>
                                <dx:LayoutItem FieldName="Agente" Caption="Agente(s)">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxGridLookup ID="grdAgente" runat="server" KeyFieldName="Agente_Id" SelectionMode="Multiple" OnButtonClick="grdAgente_ButtonClick">
                                                <Columns>
                                                    <dx:GridViewDataTextColumn FieldName="Pessoa" Caption="Agente" />
                                                    <dx:GridViewDataTextColumn FieldName="AgenteTipo" Caption="Tipo" />
                                                </Columns>
                                                <Buttons><dx:EditButton /></Buttons>
                                            </dx:ASPxGridLookup>
                                        </dx:LayoutItemNestedControlContainer>
                                    </LayoutItemNestedControlCollection>
                                </dx:LayoutItem>
                                <dx:LayoutItem FieldName="Usuario" Caption="Usuário(s)">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxGridLookup ID="grdAgenteUsuario" runat="server" KeyFieldName="Usuario_Id" SelectionMode="Multiple" OnButtonClick="grdAgenteUsuario_ButtonClick">
                                                <Columns>
                                                    <dx:GridViewDataTextColumn FieldName="Nome" Caption="Usuário" />
                                                    <dx:GridViewDataTextColumn FieldName="Agente" Caption="Agente" />
                                                </Columns>
                                                <Buttons><dx:EditButton /></Buttons>
                                            </dx:ASPxGridLookup>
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
                        <dx:ASPxGridView ID="grdConsulta" runat="server" KeyFieldName="Caixa_Id">
                            <Columns>
                                <dx:GridViewDataTextColumn FieldName="Caixa_Id" Caption="Caixa" />
                                <dx:GridViewDataTextColumn FieldName="AgenteTipo" Caption="Tipo de Agente" />
                                <dx:GridViewDataTextColumn FieldName="Agente" Caption="Agente" />
                                <dx:GridViewDataTextColumn FieldName="Usuario" Caption="Usuário" />
                                <dx:GridViewDataDateColumn FieldName="DataAbertura" Caption="Abertura"><PropertiesDateEdit DisplayFormatString="dd/MM/yyyy HH:mm" /></dx:GridViewDataDateColumn>
                                <dx:GridViewDataDateColumn FieldName="DataFechamento" Caption="Fechamento"><PropertiesDateEdit DisplayFormatString="dd/MM/yyyy HH:mm" /></dx:GridViewDataDateColumn>
                                <dx:GridViewDataTextColumn FieldName="Valor" Caption="Valor"><PropertiesTextEdit DisplayFormatString="c" /></dx:GridViewDataTextColumn>
                                <dx:GridViewDataTextColumn FieldName="Situacao" Caption="Situação" />
                            </Columns>
                            <SettingsPager PageSize="20" />
                        </dx:ASPxGridView>
                    </dx:SplitterContentControl>
                </ContentCollection>
            </dx:SplitterPane>
        </Panes>
    </dx:ASPxSplitter>
</asp:Content>
