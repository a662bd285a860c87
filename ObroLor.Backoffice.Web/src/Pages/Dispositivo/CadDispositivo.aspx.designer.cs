namespace ObroLor.Backoffice.Web.Pages.Dispositivo
{
    public partial class CadDispositivo
    {
        protected global::DevExpress.Web.ASPxMenu menuToolbar;
        protected global::DevExpress.Web.ASPxFormLayout frmCadastro;
        protected global::DevExpress.Web.ASPxComboBox ddlTipoDispositivo;
        protected global::DevExpress.Web.ASPxTextBox txtSerial;
        protected global::DevExpress.Web.ASPxTextBox txtDescricao;
        protected global::DevExpress.Web.ASPxCheckBox chRecDin;
        protected global::DevExpress.Web.ASPxCheckBox chRecDeb;
        protected global::DevExpress.Web.ASPxCheckBox chRecCred;
        protected global::DevExpress.Web.ASPxCheckBox chRecPix;
        protected global::DevExpress.Web.ASPxCheckBox chTelaSempreLigada;
        protected global::DevExpress.Web.ASPxCheckBox chImpReciboCliente;
        protected global::DevExpress.Web.ASPxComboBox ddlAgenteUsuarioAut_Id;
        protected global::DevExpress.Web.ASPxTextBox txtTempoSessao;
        protected global::DevExpress.Web.ASPxCheckBox chControlarBobina;
        protected global::DevExpress.Web.ASPxTextBox txtTamanhoBobina;
        protected global::DevExpress.Web.ASPxTextBox txtPercentualAlertaBobina;
        protected global::DevExpress.Web.ASPxTextBox txtSenhaTrocaBobina;
        protected global::DevExpress.Web.ASPxTextBox txtSuporteCelular;
        protected global::DevExpress.Web.ASPxTextBox txtSuporteEmail;
        protected global::DevExpress.Web.ASPxCheckBox chLogErro;
        protected global::DevExpress.Web.ASPxCheckBox chLogInformacao;
        protected global::DevExpress.Web.ASPxCheckBox chLogDebug;
        protected global::DevExpress.Web.ASPxCheckBox chSituacao;
    }
}
