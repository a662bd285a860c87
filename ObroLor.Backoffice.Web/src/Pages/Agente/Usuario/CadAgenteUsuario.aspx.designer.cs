namespace ObroLor.Backoffice.Web.Pages.Agente.Usuario 
{
    public partial class CadAgenteUsuario 
    {
        protected global::DevExpress.Web.ASPxMenu menuToolbar;

        protected global::DevExpress.Web.ASPxFormLayout frmCadastro;

        protected global::DevExpress.Web.ASPxComboBox ddlIdAgente;

        protected global::DevExpress.Web.ASPxTextBox txtNome;

        protected global::DevExpress.Web.ASPxTextBox txtCPF;

        protected global::DevExpress.Web.ASPxTextBox txtCNPJ;

        protected global::DevExpress.Web.ASPxTextBox txtEmail;

        protected global::DevExpress.Web.ASPxTextBox txtFoneCel;

        protected global::DevExpress.Web.ASPxCheckBox chAtivo;
    }
}
