<%@ Page Language="C#" MasterPageFile="~/Library/MasterPages/Cadastro.master" Inherits="ObroLor.Backoffice.Web.Pages.Agente.Config.CadAgenteConfig" %>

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
            <dx:LayoutItem FieldName="Agente_Id" Caption="Agente">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxComboBox ID="ddlIdAgente" runat="server" Width="300px" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
            <dx:LayoutItem FieldName="PercComissao" Caption="% Comissão">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxTextBox ID="txtPercComissao" runat="server" Width="150px" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
            <dx:LayoutItem FieldName="CreditoValLimite" Caption="Limite de Crédito">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxTextBox ID="txtCreditoValLimite" runat="server" Width="150px" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
            <dx:LayoutItem FieldName="BolValMin" Caption="Boleto Valor Mínimo">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxTextBox ID="txtBolValMin" runat="server" Width="150px" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
            <dx:LayoutItem FieldName="BolValMax" Caption="Boleto Valor Máximo">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxTextBox ID="txtBolValMax" runat="server" Width="150px" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
            <dx:LayoutItem FieldName="BolValorTx" Caption="Boleto Taxa">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxTextBox ID="txtBolValTx" runat="server" Width="150px" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
            <dx:LayoutItem FieldName="BolVenctoDia" Caption="Dia de Vencimento">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxTextBox ID="txtBolVenctoDia" runat="server" Width="150px" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
            <dx:LayoutItem FieldName="BolAlerta" Caption="Boleto Alerta" ShowCaption="False">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxCheckBox ID="chBolAlerta" runat="server" Text="Alertar" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
            <dx:LayoutItem FieldName="BolBloq" Caption="Boleto Bloqueio" ShowCaption="False">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxCheckBox ID="chBolBloq" runat="server" Text="Bloquear" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
            <dx:LayoutItem FieldName="PagBolCaixa" Caption="Paga Boleto no Caixa" ShowCaption="False">
                <LayoutItemNestedControlCollection>
                    <dx:LayoutItemNestedControlContainer runat="server">
                        <dx:ASPxCheckBox ID="chPagBolCaixa" runat="server" Text="Paga boleto no caixa" />
                    </dx:LayoutItemNestedControlContainer>
                </LayoutItemNestedControlCollection>
            </dx:LayoutItem>
        </Items>
    </dx:ASPxFormLayout>
</asp:Content>
