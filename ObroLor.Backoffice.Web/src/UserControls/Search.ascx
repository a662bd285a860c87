<%@ Control Language="C#" Inherits="ObroLor.Backoffice.Web.UserControls.Search" %>
<asp:Panel ID="pnlBusca" runat="server" DefaultButton="btnBuscar">
    <asp:TextBox ID="txtBusca" runat="server" placeholder="Buscar no menu" />
    <asp:Button ID="btnBuscar" runat="server" Text="Buscar" />
</asp:Panel>
