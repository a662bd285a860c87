namespace ObroLor.Backoffice.Web.Pages.Dispositivo
{
    public partial class ConDispositivo
    {
        protected global::DevExpress.Web.ASPxMenu PageToolbar;

        protected global::DevExpress.Web.ASPxGridView grdConsulta;
    }
}
