/*
 * Code-behind for the menu master page. It exposes the logged-in user and company names read from
 * the session. On each load it sets the navigation panel's collapse width and visibility, shows or
 * hides the licence-expiry menu item, and fills the account labels. UpdateUserInfo runs after the
 * panel and licence setup and only does anything when a user name is in the session.
 */
using DevExpress.Web;
using ObroLor.Backoffice.Web.Classes;
using System;

namespace ObroLor.Backoffice.Web.Library.MasterPages
{
    public partial class Menu : System.Web.UI.MasterPage
    {
        public string NomeUsuarioLogado
        {
            get
            {
                // The raw key string must equal the Sessoes member name that SessionsRep uses to
                // store it. A non-string entry makes the cast fail and yields null.
                try { return (string)Page.Session["NomeUsuario_Logado"]; }
                catch { return null; }
            }
        }
        public string LoginUsuarioLogado
        {
            get
            {
                try { return (string)Page.Session["LoginUsuario_Logado"]; }
                catch { return null; }
            }
        }
        public string NomeEmpresaLogada
        {
            get
            {
                try { return (string)Page.Session["NomeEmpresa_Logado"]; }
                catch { return null; }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            int collapseAtWindowInnerWidth = 1200;
            NavigationPanel.SettingsAdaptivity.CollapseAtWindowInnerWidth = collapseAtWindowInnerWidth;
            // The same 1200 px threshold is passed to client script as
            // cpCollapseAtWindowInnerWidth, so server and browser collapse the panel at the same
            // width.
            NavigationPanel.JSProperties["cpCollapseAtWindowInnerWidth"] = collapseAtWindowInnerWidth;
            // With no stored flag, the panel starts visible.
            NavigationPanel.ClientVisible = this.Session["NavigationPanel"] != null ? (bool)this.Session["NavigationPanel"] : true;

            // Days left on the licence: Login stores them only when 30 or fewer.
            object diasLicenca = SessionsRep.GetSession(Page, Sessoes.NumDias_Expiracao);
            MenuItem licenca = menu.Items.FindByName("Licenca");
            licenca.Visible = diasLicenca != null;
            // The text is set even when the item is hidden. A null value concatenates as empty
            // text.
            licenca.Text = "A licença expira em " + diasLicenca + " dia(s)";

            UpdateUserInfo();
        }
        protected void UpdateUserInfo()
        {
            if (!string.IsNullOrEmpty(NomeUsuarioLogado))
            {
                MenuItem myAccountItem = menu.Items.FindByName("MyAccountItem");
                ASPxLabel lblUsuario = (ASPxLabel)myAccountItem.FindControl("lblUsuario");
                ASPxLabel lblEmpresa = (ASPxLabel)myAccountItem.FindControl("lblEmpresa");
                
                // Splits on single spaces, so "Ana Maria Souza" shows as "Ana Souza" and a lone
                // "Ana" as "Ana " with a trailing space.
                string[] nomes = NomeUsuarioLogado.Split(' ');

                lblUsuario.Text = String.Format("{0} {1}", nomes[0], nomes.Length > 1 ? nomes[nomes.Length - 1]  : "");
                lblEmpresa.Text = NomeEmpresaLogada;
            }
        }
        
    }
}
