namespace ObroLor.Backoffice.Web.Pages.Dashboard
{
    public partial class DashboardDispositivos
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::DevExpress.Web.ASPxTimer ASPxTimer1;

        protected global::DevExpress.DashboardWeb.ASPxDashboard ASPxDashboard1;
    }
}
