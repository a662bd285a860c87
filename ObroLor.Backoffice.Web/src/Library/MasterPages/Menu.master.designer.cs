namespace ObroLor.Backoffice.Web.Library.MasterPages
{
    public partial class Menu
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder MenuHead;

        protected global::DevExpress.Web.ASPxMenu menu;

        protected global::DevExpress.Web.ASPxPanel NavigationPanel;

        protected global::ObroLor.Backoffice.Web.UserControls.Search Search1;

        protected global::ObroLor.Backoffice.Web.UserControls.Navigation Navigation1;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder MenuContent;
    }
}
