<%@ Page Language="C#" MasterPageFile="~/Library/MasterPages/Consulta.master" Inherits="ObroLor.Backoffice.Web.Pages.Conciliacao.ConConciliacao" %>

<asp:Content ContentPlaceHolderID="ConsultaToolbar" runat="server">
    <dx:ASPxMenu ID="PageToolbar" runat="server" OnItemClick="PageToolbar_ItemClick">
        <Items>
            <dx:MenuItem Name="Pagamentos" Text="Pagamentos" />
            <dx:MenuItem Name="Conciliar" Text="Conciliar" />
            <dx:MenuItem Name="Imprimir" Text="Imprimir" />
        </Items>
    </dx:ASPxMenu>
</asp:Content>

<asp:Content ContentPlaceHolderID="ConsultaContent" runat="server">
    <dx:ASPxSplitter ID="splitter" runat="server" Orientation="Vertical">
        <Panes>
            <dx:SplitterPane Name="Filtro" Size="90px">
                <ContentCollection>
                    <dx:SplitterContentControl runat="server">
                        <dx:ASPxFormLayout ID="frmFiltro" runat="server" ColCount="2">
                            <Items>
                                <dx:LayoutItem FieldName="DataIni" Caption="Pagamentos de">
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
                            </Items>
                        </dx:ASPxFormLayout>
                    </dx:SplitterContentControl>
                </ContentCollection>
            </dx:SplitterPane>
            <dx:SplitterPane Name="Grade">
                <ContentCollection>
                    <dx:SplitterContentControl runat="server">
                        <dx:ASPxGridView ID="grdConsulta" runat="server" KeyFieldName="Id">
                            <Columns>
                                <dx:GridViewDataDateColumn FieldName="DataHora" Caption="Data/Hora"><PropertiesDateEdit DisplayFormatString="dd/MM/yyyy HH:mm" /></dx:GridViewDataDateColumn>
                                <dx:GridViewDataTextColumn FieldName="Id" Caption="Pagamento" />
                                <dx:GridViewDataTextColumn FieldName="Status" Caption="Status" />
                                <dx:GridViewDataTextColumn FieldName="FormaPagamento" Caption="Forma de Pagamento" />
                                <dx:GridViewDataTextColumn FieldName="Bandeira" Caption="Bandeira" />
                                <dx:GridViewDataTextColumn FieldName="Valor" Caption="Valor"><PropertiesTextEdit DisplayFormatString="c" /></dx:GridViewDataTextColumn>
                                <dx:GridViewDataTextColumn FieldName="ValorLiquido" Caption="Valor Líquido"><PropertiesTextEdit DisplayFormatString="c" /></dx:GridViewDataTextColumn>
                                <dx:GridViewDataTextColumn FieldName="Nsu" Caption="NSU" />
                                <dx:GridViewDataTextColumn FieldName="Autorizacao" Caption="Autorização" />
                                <dx:GridViewDataTextColumn FieldName="Transacao_Id" Caption="Venda" />
                                <dx:GridViewDataTextColumn FieldName="Conciliado" Caption="Conciliado" />
                            </Columns>
                            <SettingsPager PageSize="20" />
                        </dx:ASPxGridView>
                        <dx:ASPxHiddenField ID="hf_Id" runat="server" />
                    </dx:SplitterContentControl>
                </ContentCollection>
            </dx:SplitterPane>
        </Panes>
    </dx:ASPxSplitter>
</asp:Content>
