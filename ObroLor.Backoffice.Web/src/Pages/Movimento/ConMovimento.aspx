<%@ Page Language="C#" MasterPageFile="~/Library/MasterPages/Consulta.master" Inherits="ObroLor.Backoffice.Web.Pages.Movimento.ConMovimento" %>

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
            <dx:SplitterPane Name="Filtro" Size="120px">
                <ContentCollection>
                    <dx:SplitterContentControl runat="server">
                        <dx:ASPxFormLayout ID="frmFiltro" runat="server" ColCount="3">
                            <Items>
                                <dx:LayoutItem FieldName="DataIni" Caption="Data de">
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
                                <dx:LayoutItem FieldName="Agente" Caption="Agente">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxGridLookup ID="grdAgente" runat="server" KeyFieldName="Agente_Id" SelectionMode="Single" OnButtonClick="grdAgente_ButtonClick">
                                                <Columns>
                                                    <dx:GridViewDataTextColumn FieldName="Pessoa" Caption="Agente" />
                                                    <dx:GridViewDataTextColumn FieldName="AgenteTipo" Caption="Tipo" />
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
                        <dx:ASPxGridView ID="grdConsulta" runat="server" KeyFieldName="Mov_Id">
                            <Columns>
                                <dx:GridViewDataDateColumn FieldName="DataMov" Caption="Data"><PropertiesDateEdit DisplayFormatString="dd/MM/yyyy HH:mm" /></dx:GridViewDataDateColumn>
                                <dx:GridViewDataTextColumn FieldName="Historico" Caption="Histórico" />
                                <dx:GridViewDataTextColumn FieldName="Valor" Caption="Valor"><PropertiesTextEdit DisplayFormatString="c" /></dx:GridViewDataTextColumn>
                                <dx:GridViewDataTextColumn FieldName="Saldo" Caption="Saldo"><PropertiesTextEdit DisplayFormatString="c" /></dx:GridViewDataTextColumn>
                            </Columns>
                            <SettingsPager PageSize="20" />
                        </dx:ASPxGridView>
                        <dx:ASPxHiddenField ID="hfMov_Id" runat="server" />
                    </dx:SplitterContentControl>
                </ContentCollection>
            </dx:SplitterPane>
        </Panes>
    </dx:ASPxSplitter>
</asp:Content>
