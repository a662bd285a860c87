<%@ Page Language="C#" Inherits="ObroLor.Backoffice.Web.Pages.Dashboard.DashboardDispositivos" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>Dashboard de Dispositivos</title>
</head>
<body>
    <form id="form1" runat="server">
        <dx:ASPxTimer ID="ASPxTimer1" runat="server" />
        <dx:ASPxDashboard ID="ASPxDashboard1" runat="server" OnDataLoading="ASPxDashboard1_DataLoading" />
    </form>
</body>
</html>
