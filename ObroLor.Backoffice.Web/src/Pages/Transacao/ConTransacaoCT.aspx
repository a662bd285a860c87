<%@ Page Language="C#" MasterPageFile="~/Library/MasterPages/Consulta.master" Inherits="ObroLor.Backoffice.Web.Pages.Transacao.ConTransacaoCT" %>

<asp:Content ContentPlaceHolderID="ConsultaToolbar" runat="server">
    <dx:ASPxMenu ID="PageToolbar" runat="server" OnItemClick="PageToolbar_ItemClick">
        <Items>
            <dx:MenuItem Name="Atualizar" Text="Atualizar" />
            <dx:MenuItem Name="Imprimir" Text="Imprimir" />
            <dx:MenuItem Name="Tef" Text="TEF/PIX" />
            <dx:MenuItem Name="Reembolsar" Text="Reembolsar" />
        </Items>
    </dx:ASPxMenu>
</asp:Content>

<asp:Content ContentPlaceHolderID="ConsultaContent" runat="server">
    <dx:ASPxSplitter ID="splitter" runat="server" Orientation="Vertical">
        <Panes>
            <dx:SplitterPane Name="Filtro" Size="170px">
                <ContentCollection>
                    <dx:SplitterContentControl runat="server">
                        <dx:ASPxFormLayout ID="frmFiltro" runat="server" ColCount="5">
                            <Items>
                                <dx:LayoutItem FieldName="DataIni" Caption="Data Inicial">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxDateEdit ID="txtDataIni" runat="server" EditFormatString="dd/MM/yyyy HH:mm" OnButtonClick="txtDataIni_ButtonClick">
                                                <Buttons><dx:EditButton /></Buttons>
                                            </dx:ASPxDateEdit>
                                        </dx:LayoutItemNestedControlContainer>
                                    </LayoutItemNestedControlCollection>
                                </dx:LayoutItem>
                                <dx:LayoutItem FieldName="DataFin" Caption="Data Final">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxDateEdit ID="txtDataFin" runat="server" EditFormatString="dd/MM/yyyy HH:mm" OnButtonClick="txtDataFin_ButtonClick">
                                                <Buttons><dx:EditButton /></Buttons>
                                            </dx:ASPxDateEdit>
                                        </dx:LayoutItemNestedControlContainer>
                                    </LayoutItemNestedControlCollection>
                                </dx:LayoutItem>
                                <dx:LayoutItem FieldName="Canal" Caption="Canal">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxComboBox ID="ddlCanal" runat="server" OnButtonClick="ddlCanal_ButtonClick">
                                                <Buttons><dx:EditButton /></Buttons>
                                            </dx:ASPxComboBox>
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
                                <dx:LayoutItem FieldName="Reembolso" Caption="Reembolso">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxComboBox ID="ddlReembolso" runat="server" OnButtonClick="ddlReembolso_ButtonClick">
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
                                <dx:LayoutItem FieldName="Dispositivo" Caption="Dispositivo(s)">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxGridLookup ID="grdDispositivo" runat="server" KeyFieldName="Dispositivo_Id" SelectionMode="Multiple" OnButtonClick="grdDispositivo_ButtonClick">
                                                <Columns>
                                                    <dx:GridViewDataTextColumn FieldName="Descricao" Caption="Dispositivo" />
                                                    <dx:GridViewDataTextColumn FieldName="Serial" Caption="Serial" />
                                                </Columns>
                                                <Buttons><dx:EditButton /></Buttons>
                                            </dx:ASPxGridLookup>
                                        </dx:LayoutItemNestedControlContainer>
                                    </LayoutItemNestedControlCollection>
                                </dx:LayoutItem>
                                <dx:LayoutItem FieldName="MeioPag" Caption="Meio(s) de Pagamento">
                                    <LayoutItemNestedControlCollection>
                                        <dx:LayoutItemNestedControlContainer runat="server">
                                            <dx:ASPxGridLookup ID="grdMeioPag" runat="server" KeyFieldName="Id" SelectionMode="Multiple" OnButtonClick="grdMeioPag_ButtonClick">
                                                <Columns><dx:GridViewDataTextColumn FieldName="Descricao" Caption="Meio de Pagamento" /></Columns>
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
                        <dx:ASPxGridView ID="grdConsulta" runat="server" KeyFieldName="Transacao_Ct_Id" Width="100%">
                            <Columns>
                                <dx:GridViewDataTextColumn FieldName="Transacao_Id" Caption="Transação" />
                                <dx:GridViewDataDateColumn FieldName="DataTransacao" Caption="Data"><PropertiesDateEdit DisplayFormatString="dd/MM/yyyy HH:mm:ss" /></dx:GridViewDataDateColumn>
                                <dx:GridViewDataTextColumn FieldName="Canal" Caption="Canal" />
                                <dx:GridViewDataTextColumn FieldName="AgenteTipo" Caption="Tipo de Agente" />
                                <dx:GridViewDataTextColumn FieldName="Agente" Caption="Agente" />
                                <dx:GridViewDataTextColumn FieldName="Usuario" Caption="Usuário" />
                                <dx:GridViewDataTextColumn FieldName="Dispositivo" Caption="Dispositivo" />
                                <dx:GridViewDataTextColumn FieldName="MeioPagamento" Caption="Meio de Pagamento" />
                                <dx:GridViewDataTextColumn FieldName="NumeroCT" Caption="Cartão" />
                                <dx:GridViewDataTextColumn FieldName="Valor" Caption="Valor"><PropertiesTextEdit DisplayFormatString="c" /></dx:GridViewDataTextColumn>
                                <dx:GridViewDataTextColumn FieldName="ValPix" Caption="Valor PIX"><PropertiesTextEdit DisplayFormatString="c" /></dx:GridViewDataTextColumn>
                                <dx:GridViewDataTextColumn FieldName="ValCred" Caption="Valor Crédito"><PropertiesTextEdit DisplayFormatString="c" /></dx:GridViewDataTextColumn>
                                <dx:GridViewDataTextColumn FieldName="Situacao" Caption="Situação" />
                                <dx:GridViewDataTextColumn FieldName="Reembolso" Caption="Reembolso" />
                            </Columns>
                            <SettingsPager PageSize="20" />
                        </dx:ASPxGridView>
                    </dx:SplitterContentControl>
                </ContentCollection>
            </dx:SplitterPane>
        </Panes>
    </dx:ASPxSplitter>

    <dx:ASPxHiddenField ID="hfTransacao_Ct_Id" runat="server" />

    <dx:ASPxPopupControl ID="popUpTEF" runat="server" HeaderText="Transação TEF" Modal="true" Width="600px"
        PopupHorizontalAlign="WindowCenter" PopupVerticalAlign="WindowCenter" CloseAction="CloseButton">
        <ContentCollection>
            <dx:PopupControlContentControl runat="server">
                <dx:ASPxMenu ID="menuTefToolbar" runat="server" OnItemClick="menuTefToolbar_ItemClick">
                    <Items>
                        <dx:MenuItem Name="Voltar" Text="Voltar" />
                    </Items>
                </dx:ASPxMenu>
                <dx:ASPxFormLayout ID="ASPxFormLayoutTEF" runat="server" ColCount="2">
                    <Items>
                        <dx:LayoutItem FieldName="Transacao_Tef_Id" Caption="Código">
                            <LayoutItemNestedControlCollection>
                                <dx:LayoutItemNestedControlContainer runat="server">
                                    <dx:ASPxTextBox ID="txtTransacao_Tef_Id" runat="server" ReadOnly="true" />
                                </dx:LayoutItemNestedControlContainer>
                            </LayoutItemNestedControlCollection>
                        </dx:LayoutItem>
                        <dx:LayoutItem FieldName="Autorizacao" Caption="Autorização">
                            <LayoutItemNestedControlCollection>
                                <dx:LayoutItemNestedControlContainer runat="server">
                                    <dx:ASPxTextBox ID="txtAutorizacao" runat="server" ReadOnly="true" />
                                </dx:LayoutItemNestedControlContainer>
                            </LayoutItemNestedControlCollection>
                        </dx:LayoutItem>
                        <dx:LayoutItem FieldName="DataAutorizacao" Caption="Data da Autorização">
                            <LayoutItemNestedControlCollection>
                                <dx:LayoutItemNestedControlContainer runat="server">
                                    <dx:ASPxTextBox ID="txtDataAutorizacao" runat="server" ReadOnly="true" />
                                </dx:LayoutItemNestedControlContainer>
                            </LayoutItemNestedControlCollection>
                        </dx:LayoutItem>
                        <dx:LayoutItem FieldName="IdTransacao" Caption="Id da Transação">
                            <LayoutItemNestedControlCollection>
                                <dx:LayoutItemNestedControlContainer runat="server">
                                    <dx:ASPxTextBox ID="txtIdTransacao" runat="server" ReadOnly="true" />
                                </dx:LayoutItemNestedControlContainer>
                            </LayoutItemNestedControlCollection>
                        </dx:LayoutItem>
                        <dx:LayoutItem FieldName="Instituicao" Caption="Instituição">
                            <LayoutItemNestedControlCollection>
                                <dx:LayoutItemNestedControlContainer runat="server">
                                    <dx:ASPxTextBox ID="txtInstituicao" runat="server" ReadOnly="true" />
                                </dx:LayoutItemNestedControlContainer>
                            </LayoutItemNestedControlCollection>
                        </dx:LayoutItem>
                        <dx:LayoutItem FieldName="ModPagamento" Caption="Modalidade de Pagamento">
                            <LayoutItemNestedControlCollection>
                                <dx:LayoutItemNestedControlContainer runat="server">
                                    <dx:ASPxTextBox ID="txtModPagamento" runat="server" ReadOnly="true" />
                                </dx:LayoutItemNestedControlContainer>
                            </LayoutItemNestedControlCollection>
                        </dx:LayoutItem>
                        <dx:LayoutItem FieldName="NsuHost" Caption="NSU Host">
                            <LayoutItemNestedControlCollection>
                                <dx:LayoutItemNestedControlContainer runat="server">
                                    <dx:ASPxTextBox ID="txtNsuHost" runat="server" ReadOnly="true" />
                                </dx:LayoutItemNestedControlContainer>
                            </LayoutItemNestedControlCollection>
                        </dx:LayoutItem>
                        <dx:LayoutItem FieldName="NumeroCartao" Caption="Número do Cartão">
                            <LayoutItemNestedControlCollection>
                                <dx:LayoutItemNestedControlContainer runat="server">
                                    <dx:ASPxTextBox ID="txtNumeroCartao" runat="server" ReadOnly="true" />
                                </dx:LayoutItemNestedControlContainer>
                            </LayoutItemNestedControlCollection>
                        </dx:LayoutItem>
                    </Items>
                </dx:ASPxFormLayout>
            </dx:PopupControlContentControl>
        </ContentCollection>
    </dx:ASPxPopupControl>
</asp:Content>
