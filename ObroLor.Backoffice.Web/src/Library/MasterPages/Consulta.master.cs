/*
 * Code-behind for the Consulta master page, with head, toolbar and content placeholders. Page_Load
 * does nothing.
 */
using ObroLor.Backoffice.Web.Classes;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace ObroLor.Backoffice.Web.Library.MasterPages
{
    public partial class Consulta : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
