/*
 * Serves the start page and redirects users whose login flagged a password change to
 * AlterarSenha.aspx. It also lets client script store the navigation panel's visibility in
 * session.
 */
using ObroLor.Backoffice.Web.Classes;
using System;
using System.Web.Services;

namespace ObroLor.Backoffice.Web
{
    public class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (SessionsRep.GetSession<string>(this.Page, Sessoes.AlteraSenha_Login) == "S")
                    Response.Redirect("AlterarSenha.aspx");
            }
        }

        /// <summary>
        /// EnableSession is what lets this static page method reach the session.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public static void NavigationPanelVisible(bool visible)
        {
            System.Web.HttpContext.Current.Session.Add("NavigationPanel", visible);
        }

    }
}
