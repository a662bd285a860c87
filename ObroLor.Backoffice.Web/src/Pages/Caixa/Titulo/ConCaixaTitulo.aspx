<%@ Page Language="C#" MasterPageFile="~/Library/MasterPages/Consulta.master" Inherits="ObroLor.Backoffice.Web.Pages.Caixa.Titulo.ConCaixaTitulo" %>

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
            <dx:SplitterPane Name="Filtro" Size="230px">
                <ContentCollection>
                    <dx:SplitterContentControl runat="server">
                        <dx:ASPxFormLayout ID="frmFiltro" runat="server" ColCount="3">
                            <Items>
                                <dx:LayoutItem FieldName="DataGerIni" Caption="Geração de">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxDateEdit ID="txtDataGerIni" runat="server" EditFormatString="dd/MM/yyyy HH:mm" OnButtonClick="txtDataGerIni_ButtonClick">
                                                <Buttons><dx:EditButton /></Buttons>
                                            </dx:ASPxDateEdit>
                                        </dx:LayoutItemNestedControlContainer>
                                    </LayoutItemNestedControlCollection>
                                </dx:LayoutItem>
                                <dx:LayoutItem FieldName="DataGerFin" Caption="Até">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxDateEdit ID="txtDataGerFin" runat="server" EditFormatString="dd/MM/yyyy HH:mm" OnButtonClick="txtDataGerFin_ButtonClick">
                                                <Buttons><dx:EditButton /></Buttons>
                                            </dx:ASPxDateEdit>
                                        </dx:LayoutItemNestedControlContainer>
                                    </LayoutItemNestedControlCollection>
                                </dx:LayoutItem>
                                <dx:LayoutItem FieldName="Pago" Caption="Pago">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxComboBox ID="ddlPago" runat="server" OnButtonClick="ddlPago_ButtonClick">
                                                <Buttons><dx:EditButton /></Buttons>
                                            </dx:ASPxComboBox>
                                        </dx:LayoutItemNestedControlContainer>
                                    </LayoutItemNestedControlCollection>
                                </dx:LayoutItem>
                                <dx:LayoutItem FieldName="DataVenctoIni" Caption="Vencimento de">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxDateEdit ID="txtDataVenctoIni" runat="server" EditFormatString="dd/MM/yyyy" OnButtonClick="txtDataVenctoIni_ButtonClick">
                                                <Buttons><dx:EditButton /></Buttons>
                                            </dx:ASPxDateEdit>
                                        </dx:LayoutItemNestedControlContainer>
                                    </LayoutItemNestedControlCollection>
                                </dx:LayoutItem>
                                <dx:LayoutItem FieldName="DataVenctoFin" Caption="Até">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxDateEdit ID="txtDataVenctoFin" runat="server" EditFormatString="dd/MM/yyyy" OnButtonClick="txtDataVenctoFin_ButtonClick">
                                                <Buttons><dx:EditButton /></Buttons>
                                            </dx:ASPxDateEdit>
                                        </dx:LayoutItemNestedControlContainer>
                                    </LayoutItemNestedControlCollection>
                                </dx:LayoutItem>
                                <dx:LayoutItem FieldName="Vencido" Caption="Vencido">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxComboBox ID="ddlVencido" runat="server" OnButtonClick="ddlVencido_ButtonClick">
                                                <Buttons><dx:EditButton /></Buttons>
                                            </dx:ASPxComboBox>
                                        </dx:LayoutItemNestedControlContainer>
                                    </LayoutItemNestedControlCollection>
                                </dx:LayoutItem>
                                <dx:LayoutItem FieldName="AgenteTipo" Caption="Tipo(s) de Agente">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxGridLookup ID="grdAgenteTipo" runat="server" KeyFieldName="AgenteTipo_Id" SelectionMode="Multiple" OnButtonClick="grdAgenteTipo_ButtonClick">
                                                <Columns>
                                                    <dx:GridViewDataTextColumn FieldName="Nome" Caption="Tipo de Agente" />
                                                </Columns>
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
                            </Items>
                        </dx:ASPxFormLayout>
                    </dx:SplitterContentControl>
                </ContentCollection>
            </dx:SplitterPane>
            <dx:SplitterPane Name="Grade">
                <ContentCollection>
                    <dx:SplitterContentControl runat="server">
                        <dx:ASPxGridView ID="grdConsulta" runat="server" KeyFieldName="Caixa_Fcht_Tit_Id">
                            <Columns>
                                <dx:GridViewDataTextColumn FieldName="Caixa_Fcht_Tit_Id" Caption="Título" />
                                <dx:GridViewDataTextColumn FieldName="Caixa_Id" Caption="Caixa" />
                                <dx:GridViewDataTextColumn FieldName="AgenteTipo" Caption="Tipo de Agente" />
                                <dx:GridViewDataTextColumn FieldName="Agente" Caption="Agente" />
                                <dx:GridViewDataDateColumn FieldName="DataGeracao" Caption="Geração"><PropertiesDateEdit DisplayFormatString="dd/MM/yyyy HH:mm" /></dx:GridViewDataDateColumn>
                                <dx:GridViewDataDateColumn FieldName="DataVencimento" Caption="Vencimento"><PropertiesDateEdit DisplayFormatString="dd/MM/yyyy" /></dx:GridViewDataDateColumn>
                                <dx:GridViewDataTextColumn FieldName="Valor" Caption="Valor"><PropertiesTextEdit DisplayFormatString="c" /></dx:GridViewDataTextColumn>
                                <dx:GridViewDataDateColumn FieldName="DataPagamento" Caption="Pagamento"><PropertiesDateEdit DisplayFormatString="dd/MM/yyyy HH:mm" /></dx:GridViewDataDateColumn>
                            </Columns>
                            <SettingsPager PageSize="20" />
                        </dx:ASPxGridView>
                        <dx:ASPxHiddenField ID="hfCaixa_Fcht_Tit_Id" runat="server" />
                    </dx:SplitterContentControl>
                </ContentCollection>
            </dx:SplitterPane>
        </Panes>
    </dx:ASPxSplitter>
</asp:Content>
