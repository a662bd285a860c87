<%@ Page Language="C#" MasterPageFile="~/Library/MasterPages/Menu.master" Inherits="ObroLor.Backoffice.Web.Default" %>
<asp:Content ContentPlaceHolderID="MenuContent" runat="server">
    <h2>Bem-vindo ao Backoffice Recarga Fácil</h2>
    <p>Escolha uma opção no menu.</p>
</asp:Content>
