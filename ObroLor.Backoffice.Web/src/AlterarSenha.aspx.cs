/*
 * Lets a signed-in user set a new password. A toolbar click either saves or leaves. Saving checks
 * that the two fields match, hashes the text, and hands both the plain and hashed forms to the
 * user service. It then clears the session flag that Default.aspx uses to send users to this page.
 */
using System;
using System.Web.Security;
using DevExpress.Web;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Core.Exceptions;
using ObroLor.Backoffice.Web.Classes;
using Utils.Classes;

namespace ObroLor.Backoffice.Web
{
    public class AlterarSenha : CadastroBase
    {
        #region Controles

        protected ASPxMenu menuToolbar;
        protected ASPxFormLayout frmCadastro;
        protected ASPxButtonEdit txtSenha;
        protected ASPxLabel lbMessagePassword;
        protected ASPxButtonEdit txtConfirmar;

        #endregion Controles

        #region Construtores

        private readonly IUsuarioService _usuarioService;

        /// <summary>
        /// The service comes in through the constructor, so this page depends on the dependency
        /// container that Global.asax sets up.
        /// </summary>
        public AlterarSenha(IUsuarioService usuarioService)
        {
            _usuarioService = usuarioService;
        }

        #endregion Construtores

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        #region Eventos

        protected void menuToolbar_ItemClick(object source, MenuItemEventArgs e)
        {
            // Only the item named Confirmar saves; any other toolbar item leaves without saving.
            if (e.Item.Name == "Confirmar")
            {
                Salvar();
            }
            else
            {
                Voltar();
            }
        }

        #endregion Eventos

        #region Métodos

        private void Salvar()
        {
            try
            {
                // A mismatch stops here, before anything is hashed or sent to the service.
                if (txtSenha.Text != txtConfirmar.Text)
                {
                    Utilitarios.Alerta(menuToolbar, "Confirmação de senha inválida!");

                    return;
                }

                var senhaHash = FormsAuthentication.HashPasswordForStoringInConfigFile(txtSenha.Text, "MD5");

                _usuarioService.AlterarSenha(IdEmpresaLogada, IdUsuarioLogado, Page.Request.UserHostName, Page.Request.Url.ToString(), IdUsuarioLogado, txtSenha.Text, senhaHash);

                // The flag is set to N only after the service call returns, which stops
                // Default.aspx from redirecting back here. If the call throws, the flag stays as
                // it was.
                SessionsRep.AddSession(this.Page, Sessoes.AlteraSenha_Login, "N");

                Utilitarios.AlertaRedireciona(menuToolbar, "Senha alterada com sucesso!", Utilitarios.Redirecionar("/", AcoesPagina.Listar));
            }
            catch (DomainException ex)
            {
                Utilitarios.Alerta(menuToolbar, ex.Message);
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(menuToolbar, Utilitarios.MensagemErro(ex));
            }
        }

        private void Voltar()
        {
            Response.Redirect("/");
        }

        #endregion Métodos
    }
}
