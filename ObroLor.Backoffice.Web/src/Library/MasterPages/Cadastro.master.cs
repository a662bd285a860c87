/*
 * Code-behind for the Cadastro master page, which has head, menu-toolbar and content placeholders.
 * Its Page_Load is empty and adds no server-side behaviour.
 */
using DevExpress.Web;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Web.Classes;
using Utils.Classes;

namespace ObroLor.Backoffice.Web.Library.MasterPages
{
    public partial class Cadastro : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
