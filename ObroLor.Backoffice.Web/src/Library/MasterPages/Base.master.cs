/*
 * Code-behind for the outermost master page, which has head, form and body placeholders. Page_Load
 * does no work.
 */
using DevExpress.Data.Helpers;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using ObroLor.Backoffice.Web.Classes;

namespace ObroLor.Backoffice.Web.Library.MasterPages
{
    public partial class Base : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
