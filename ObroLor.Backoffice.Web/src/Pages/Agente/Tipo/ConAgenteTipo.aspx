<%@ Page Language="C#" MasterPageFile="~/Library/MasterPages/Consulta.master" Inherits="ObroLor.Backoffice.Web.Pages.Agente.Tipo.ConAgenteTipo" %>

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
            <dx:GridViewDataTextColumn FieldName="AgenteTipo_Id" Caption="Código" />
            <dx:GridViewDataTextColumn FieldName="Nome" Caption="Nome" />
            <dx:GridViewDataTextColumn FieldName="Situacao" Caption="Situação" />
        </Columns>
        <SettingsPager PageSize="20" />
    </dx:ASPxGridView>
</asp:Content>
