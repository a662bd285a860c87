<%@ Page Language="C#" MasterPageFile="~/Library/MasterPages/Consulta.master" Inherits="ObroLor.Backoffice.Web.Pages.Agente.Config.ConAgenteConfig" %>

<asp:Content ContentPlaceHolderID="ConsultaToolbar" runat="server">
    <dx:ASPxMenu ID="PageToolbar" runat="server" OnItemClick="PageToolbar_ItemClick">
        <Items>
            <dx:MenuItem Name="Incluir" Text="Incluir" />
            <dx:MenuItem Name="Alterar" Text="Alterar" />
            <dx:MenuItem Name="Visualizar" Text="Visualizar" />
            <dx:MenuItem Name="Excluir" Text="Excluir" />
            <dx:MenuItem Name="Atualizar" Text="Atualizar" />
        </Items>
    </dx:ASPxMenu>
</asp:Content>

<asp:Content ContentPlaceHolderID="ConsultaContent" runat="server">
    <dx:ASPxGridView ID="grdConsulta" runat="server" Width="100%">
        <Columns>
            <dx:GridViewDataTextColumn FieldName="Agente_Id" Caption="Código" />
            <dx:GridViewDataTextColumn FieldName="Pessoa" Caption="Agente" />
            <dx:GridViewDataTextColumn FieldName="AgenteTipo" Caption="Tipo" />
            <dx:GridViewDataTextColumn FieldName="CPFCNPJ" Caption="CPF/CNPJ" />
            <dx:GridViewDataTextColumn FieldName="PercComissao" Caption="% Comissão" />
            <dx:GridViewDataTextColumn FieldName="CreditoValLimite" Caption="Limite de Crédito"><PropertiesTextEdit DisplayFormatString="c" /></dx:GridViewDataTextColumn>
            <dx:GridViewDataTextColumn FieldName="BolValMin" Caption="Boleto Valor Mínimo"><PropertiesTextEdit DisplayFormatString="c" /></dx:GridViewDataTextColumn>
            <dx:GridViewDataTextColumn FieldName="BolValMax" Caption="Boleto Valor Máximo"><PropertiesTextEdit DisplayFormatString="c" /></dx:GridViewDataTextColumn>
            <dx:GridViewDataTextColumn FieldName="BolValorTx" Caption="Boleto Taxa"><PropertiesTextEdit DisplayFormatString="c" /></dx:GridViewDataTextColumn>
            <dx:GridViewDataTextColumn FieldName="BolVenctoDia" Caption="Dia de Vencimento" />
            <dx:GridViewDataTextColumn FieldName="BolAlerta" Caption="Boleto Alerta" />
            <dx:GridViewDataTextColumn FieldName="BolBloq" Caption="Boleto Bloqueio" />
            <dx:GridViewDataTextColumn FieldName="PagBolCaixa" Caption="Paga Boleto no Caixa" />
        </Columns>
        <SettingsPager PageSize="20" />
    </dx:ASPxGridView>
</asp:Content>
