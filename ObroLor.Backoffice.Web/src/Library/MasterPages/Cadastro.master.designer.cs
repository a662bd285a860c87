namespace ObroLor.Backoffice.Web.Library.MasterPages
{
    public partial class Cadastro
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder CadastroHead;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder CadastroMenuToolbar;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder CadastroContent;
    }
}
