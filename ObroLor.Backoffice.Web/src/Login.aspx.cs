/*
 * Signs users in through the user service and resets forgotten passwords. On first load the page
 * signs out and clears the session. If a remembered-login cookie exists, its value is shown as a
 * fixed label instead of the text box. Signing in checks a fixed license cutoff, authenticates
 * with an MD5 hash of the password and requires at least one access right. It then fills the
 * session values other pages read, refreshes the remembered-login cookie, writes the
 * authentication cookie and redirects. The forgotten-password path generates a password, stores
 * its hash through the service and emails the plain text.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using DevExpress.Web;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Business.Enums;
using ObroLor.Backoffice.Core.Exceptions;
using ObroLor.Backoffice.Web.Classes;
using Utils.Classes;

namespace ObroLor.Backoffice.Web
{
    public class Login : Base
    {
        #region Controles

        protected UpdateProgress UpdateProgress;
        protected UpdatePanel UpdatePanel;
        protected ASPxFormLayout FormLayout;
        protected ASPxLabel lblLogin;
        protected ASPxTextBox txtLogin;
        protected ASPxButtonEdit txtSenha;
        protected ASPxCheckBox RememberMeCheckBox;
        protected System.Web.UI.WebControls.LinkButton TrocarLogin;
        protected System.Web.UI.WebControls.LinkButton btnEsqueciSenha;
        protected System.Web.UI.HtmlControls.HtmlGenericControl GeneralErrorDiv;
        protected ASPxButton SignInButton;

        #endregion Controles

        #region Construtores

        private readonly IUsuarioService _usuarioService;
        /// <summary>
        /// Name of the cookie that remembers the last login for seven days.
        /// </summary>
        private const string LOGIN = "__login";
        /// <summary>
        /// License cutoff; SignInButton_Click parses it with Convert.ToDateTime, which follows the
        /// current culture's date format.
        /// </summary>
        private const string DATAVIGENCIA = "31/12/2026";

        public Login(IUsuarioService usuarioService)
        {
            _usuarioService = usuarioService;
        }

        #endregion Construtores

        #region Metodos

        /// <summary>
        /// Retorna o login atual para ser utilizado em outros metodos
        /// </summary>
        public string LoginAtual
        {
            get
            {
                // When a remembered login is shown, the text box is hidden and the label holds the
                // login, so callers read whichever one the user sees.
                if (txtLogin.Visible)
                {
                    return txtLogin.Text;
                }

                return lblLogin.Text;
            }
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Evento ao carregar a pagina
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request resets the session and applies the remembered-login cookie;
            // postbacks keep the fields as the user left them.
            if (!IsPostBack)
            {
                EstadoInicial();

                ConfigurarCookie(Request.Cookies[LOGIN]);
            }

            // Runs on every request, so focus lands on the password once a login is filled in,
            // whether typed or restored from the cookie.
            if (txtLogin.Text != string.Empty)
            {
                txtSenha.Focus();
            }
            else
            {
                txtLogin.Focus();
            }
        }

        /// <summary>
        /// Evento para efetuar o login no sistema
        /// </summary>
        protected void SignInButton_Click(object sender, EventArgs e)
        {
            // Counts whole days from today to the cutoff. Ten days before it gives 10; the cutoff
            // day itself gives 0 and still allows login; the day after gives -1 and blocks it.
            var vigencia = DateTime.Today;
            var dtvigencia = Convert.ToDateTime(DATAVIGENCIA);
            TimeSpan time = dtvigencia - vigencia;
            int i_expiration_days = time.Days;

            if (i_expiration_days < 0)
            {
                Utilitarios.Alerta(txtLogin, "ATENÇÃO: A LICENÇA DE USO DO SISTEMA EXPIROU, CONTATE O FORNECEDOR PARA A SUA RENOVAÇÃO.");
                return;
            }

            // Logar fills the session on success, and the cookie and redirect below read those
            // values, so it must run first.
            if (Logar())
            {
                // Only the last 30 days put the count in session: 12 days left stores 12, while 45
                // days left stores nothing.
                if (i_expiration_days <= 30)
                    SessionsRep.AddSession(this.Page, Sessoes.NumDias_Expiracao, i_expiration_days);

                // CRIA UM COOKIE COM O LOGIN DO USUÁRIO
                if (RememberMeCheckBox.Checked || (!txtLogin.Visible))
                {
                    HttpCookie cookie;

                    // Reuses the incoming cookie when present; either way it is sent back in the
                    // response with the new value and expiry.
                    if (Request.Cookies[LOGIN] != null)
                    {
                        cookie = Request.Cookies[LOGIN];
                    }
                    else
                    {
                        cookie = new HttpCookie(LOGIN);
                    }

                    cookie.Value = LoginAtual.ToString();
                    cookie.Expires = DateTime.Now.AddDays(7);

                    Response.Cookies.Add(cookie);
                }

                // GetRedirectUrl picks the page that sent the user to login, or the configured
                // default page, as the redirect target.
                var retUrl = FormsAuthentication.GetRedirectUrl(txtLogin.Text, false);

                // Builds the user data from the session values Logar just stored, as name=value
                // pairs joined by &, such as idUsuario=5&NomeCompleto=...&AlteraSenha=N.
                Seguranca.CriarCookieAutenticacao(Page, txtLogin.Text, 80, 
                    "idUsuario=" + SessionsRep.GetSession<int>(Page,Sessoes.IdUsuario_Logado).ToString() +
                    "&NomeCompleto=" + SessionsRep.GetSession<string>(Page,Sessoes.NomeUsuario_Logado) +
                    "&AlteraSenha=" + SessionsRep.GetSession<string>(Page,Sessoes.AlteraSenha_Login) + 
                    "&idEmpresa=" + SessionsRep.GetSession<int>(Page, Sessoes.IdEmpresa_Logado).ToString() +
                    "&nomeEmpresa=" + SessionsRep.GetSession<string>(Page,Sessoes.NomeEmpresa_Logado)+
                    "&dataHoraLogon=" + SessionsRep.GetSession<DateTime>(Page,Sessoes.DataHora_Logon).ToString());

                // Passing false means the response is not ended, so no ThreadAbortException is
                // raised and the page lifecycle goes on after the redirect is set.
                Response.Redirect(retUrl, false);
            }
        }

        /// <summary>
        /// Evento para permitir trocar o login
        /// </summary>
        protected void TrocarLogin_Click(object sender, EventArgs e)
        {
            // Signs out and clears the session. Passing null deletes the remembered-login cookie
            // and shows the editable login box again.
            EstadoInicial();
            ConfigurarCookie(null);
        }

        /// <summary>
        /// Evento para redefinir senha
        /// </summary>
        protected void btnEsqueciSenha_Click(object sender, EventArgs e)
        {
            try
            {
                // A login is needed to know whose password to reset.
                if (string.IsNullOrEmpty(LoginAtual))
                {
                    Utilitarios.Alerta(txtLogin, "Informe o seu usuário!");
                    return;
                }

                // These are the same configured ids Logar checks. They are parsed with int.Parse
                // and passed to RecuperarSenha, so a non-numeric value throws and the catch below
                // shows it as an alert.
                var codigoEmpresa = ConfigurationManager.AppSettings["AcaoSistemaIDEmpresaLogado"];
                var codigoUsuario = ConfigurationManager.AppSettings["AcaoSistemaIDUsuarioLogado"];

                if (string.IsNullOrEmpty(codigoEmpresa) || string.IsNullOrEmpty(codigoUsuario))
                {
                    Utilitarios.Alerta(txtLogin, "Funcionalidade indisponível no momento ! Detalhes: Parâmetros [AcaoSistemaIDEmpresaLogado] e [AcaoSistemaIDUsuarioLogado] não definidos no WebConfig.");
                    return;
                }

                // Sem os parâmetros do e-mail a nova senha não chegaria ao usuário: a senha atual fica.
                if (new[] { "RecuperacaoSenhaEmail", "RecuperacaoSenhaNomeRemetente", "RecuperacaoSenhaSMTP", "RecuperacaoSenhaAltUsuario", "RecuperacaoSenhaAltSenha", "RecuperacaoSenhaSMTPPorta", "RecuperacaoSenhaSMTPSSL" }
                    .Any(parametro => string.IsNullOrEmpty(ConfigurationManager.AppSettings[parametro])))
                {
                    Utilitarios.Alerta(txtLogin, "Funcionalidade indisponível no momento ! Detalhes: Parâmetros [RecuperacaoSenhaEmail], [RecuperacaoSenhaNomeRemetente], [RecuperacaoSenhaSMTP], [RecuperacaoSenhaAltUsuario], [RecuperacaoSenhaAltSenha], [RecuperacaoSenhaSMTPPorta] e [RecuperacaoSenhaSMTPSSL] não definidos no WebConfig.");
                    return;
                }

                // Only the hash goes to the service; the plain text is kept just long enough to be
                // emailed.
                string novaSenha = _usuarioService.NovaSenha();
                string hashNovaSenha = FormsAuthentication.HashPasswordForStoringInConfigFile(novaSenha, "MD5");

                var usuario = _usuarioService.RecuperarSenha(int.Parse(codigoEmpresa), int.Parse(codigoUsuario), Page.Request.UserHostName, Page.Request.Url.ToString(), LoginAtual, hashNovaSenha);

                // RecuperarSenha runs before the email is sent, so an exception from sending
                // reaches the catch below after the service call has completed.
                EnviarEmail(LoginAtual, novaSenha, usuario.Email, usuario.NomeCompleto);

                Utilitarios.Alerta(txtLogin, "A nova senha foi enviada para o email: " + usuario.Email);
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(txtLogin, Utilitarios.MensagemErro(ex));
            }
        }

        #endregion

        #region Funções

        /// <summary>
        /// Método para configurar o login usando o Cookie
        /// </summary>
        /// <param name="cookie"></param>
        private void ConfigurarCookie(HttpCookie cookie)
        {
            // A cookie means a remembered login: it is shown as a fixed label, with a link to
            // change it.
            if (cookie != null)
            {
                ConfigurarCamposLogin(true, cookie.Value);
            }
            else
            {
                // A browser drops a cookie only when told it has expired, so a replacement dated
                // yesterday is sent to delete it.
                if (Request.Cookies[LOGIN] != null)
                {
                    var httpCookie = new HttpCookie(LOGIN);
                    httpCookie.Expires = DateTime.Now.AddDays(-1);
                    Response.Cookies.Add(httpCookie);
                }

                ConfigurarCamposLogin(false, string.Empty);
            }
        }

        /// <summary>
        /// Metodo para configurar os campos de acordo com a visibilidade do cookie
        /// </summary>
        /// <param name="lblLoginVisivel">Visibilidade do campo de login</param>
        /// <param name="valueLogin">Valor do login</param>
        private void ConfigurarCamposLogin(bool lblLoginVisivel, string valueLogin)
        {
            // Both controls get the same value, so LoginAtual and the txtLogin.Text read at
            // sign-in agree, whichever control is visible.
            lblLogin.Text = valueLogin;
            lblLogin.Visible = lblLoginVisivel;
            txtLogin.Text = valueLogin;
            txtLogin.Visible = !lblLoginVisivel;
            // The remember checkbox is hidden for a remembered login because SignInButton_Click
            // always refreshes the cookie in that case.
            RememberMeCheckBox.Visible = !lblLoginVisivel;
            TrocarLogin.Visible = lblLoginVisivel;

            if (lblLoginVisivel)
            {
                txtSenha.Focus();
            }
            else
            {
                txtLogin.Focus();
            }
        }

        /// <summary>
        /// Método para logar no sistema
        /// </summary>
        private bool Logar()
        {
            // Logar refuses to run without these two settings. Only the company id is used below,
            // for reading rights and for the session.
            var codigoEmpresa = ConfigurationManager.AppSettings["AcaoSistemaIDEmpresaLogado"];
            var codigoUsuario = ConfigurationManager.AppSettings["AcaoSistemaIDUsuarioLogado"];

            if (string.IsNullOrEmpty(codigoEmpresa) || string.IsNullOrEmpty(codigoUsuario))
            {
                Utilitarios.Alerta(txtLogin, "Login indisponível no momento ! Detalhes: Parâmetros [AcaoSistemaIDEmpresaLogado] e [AcaoSistemaIDUsuarioLogado] não definidos no WebConfig.");
                return false;
            }

            //Codificar senha MD5
            string encSenha = FormsAuthentication.HashPasswordForStoringInConfigFile(txtSenha.Text, "MD5");

            try
            {
                // The service gets the hash, never the plain password. A null result means nothing
                // matched that login and hash.
                var usuario = _usuarioService.Autenticar(LoginAtual, encSenha);

                if (usuario is null)
                {
                    Utilitarios.Alerta(txtLogin, "Login ou Senha inválidos!");
                    return false;
                }
                else if (usuario.Situacao == ((int)AtivoInativo.Inativo))
                {
                    Utilitarios.Alerta(txtLogin, "Usuário Inativo!");
                    return false;
                }
                else
                {
                    // Rights are read for the configured company. An empty result blocks sign-in
                    // even when the password is valid.
                    var usuarioDireitos = _usuarioService.ObterDireitos(Convert.ToInt32(codigoEmpresa), usuario.IdUsuario, "RF");
                    if (!usuarioDireitos.Any())
                    {
                        Utilitarios.Alerta(txtLogin, "O login não tem permissões de acessos definidas para utilizar o sistema!");
                        return false;
                    }

                    // SignInButton_Click reads these entries back for the authentication cookie,
                    // and other pages read them too. AlteraSenha_Login holds S when
                    // AltSenhaPrxLogin is 1, which makes Default.aspx redirect to
                    // AlterarSenha.aspx.
                    SessionsRep.AddSession(this.Page, Sessoes.Direitos, usuarioDireitos);
                    SessionsRep.AddSession(this.Page, Sessoes.IdUsuario_Logado, usuario.IdUsuario);
                    SessionsRep.AddSession(this.Page, Sessoes.NomeUsuario_Logado, usuario.NomeCompleto);
                    SessionsRep.AddSession(this.Page, Sessoes.LoginUsuario_Logado, usuario.Login);
                    SessionsRep.AddSession(this.Page, Sessoes.IdEmpresa_Logado, Convert.ToInt32(codigoEmpresa));
                    SessionsRep.AddSession(this.Page, Sessoes.NomeEmpresa_Logado, "Recarga Fácil");
                    SessionsRep.AddSession(this.Page, Sessoes.DataHora_Logon, DateTime.Now);
                    SessionsRep.AddSession(this.Page, Sessoes.AlteraSenha_Login, usuario.AltSenhaPrxLogin == 1 ? "S" : "N");

                    return true;
                }
            }
            catch (DomainException ex)
            {
                // Domain errors carry a message meant for the user and are shown as they are;
                // anything else goes through MensagemErro. Both cases end in return false.
                Utilitarios.Alerta(txtLogin, ex.Message);
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(txtLogin, Utilitarios.MensagemErro(ex));
            }

            return false;
        }

        /// <summary>
        /// Método para retornar ao estado inicial da pagina
        /// </summary>
        private void EstadoInicial()
        {
            // Signing out and clearing the session here means that opening the login page ends any
            // earlier session.
            FormsAuthentication.SignOut();
            Session.Clear();
            txtSenha.Visible = true;
        }

        /// <summary>
        /// Método para envio de email de recuperação de senha
        /// </summary>
        /// <param name="login">Login</param>
        /// <param name="novaSenha">Nova senha</param>
        /// <param name="emailUsuario">Email do usuario</param>
        /// <param name="nomeUsuario">Nome do usuario</param>
        private void EnviarEmail(string login, string novaSenha, string emailUsuario, string nomeUsuario)
        {
            try
            {
                var emailRemetente = ConfigurationManager.AppSettings["RecuperacaoSenhaEmail"];
                var nomeRemetente = ConfigurationManager.AppSettings["RecuperacaoSenhaNomeRemetente"];
                var smtpServidor = ConfigurationManager.AppSettings["RecuperacaoSenhaSMTP"];
                var altUsuario = ConfigurationManager.AppSettings["RecuperacaoSenhaAltUsuario"];
                var altSenha = ConfigurationManager.AppSettings["RecuperacaoSenhaAltSenha"];
                var smtpPorta = ConfigurationManager.AppSettings["RecuperacaoSenhaSMTPPorta"];
                // bool.Parse accepts only true or false, ignoring case; any other text throws and
                // is rethrown below.
                var smtpSSL = bool.Parse(ConfigurationManager.AppSettings["RecuperacaoSenhaSMTPSSL"]);

                // The SSL setting is already parsed above, so it is left out of this emptiness
                // check.
                if (string.IsNullOrEmpty(emailRemetente) || string.IsNullOrEmpty(nomeRemetente) ||
                string.IsNullOrEmpty(smtpServidor) || string.IsNullOrEmpty(altUsuario) || string.IsNullOrEmpty(altSenha) ||
                string.IsNullOrEmpty(smtpPorta))
                {
                    Utilitarios.Alerta(txtLogin, "Funcionalidade indisponível no momento ! Detalhes: Parâmetros [RecuperacaoSenhaEmail], [RecuperacaoSenhaNomeRemetente], [RecuperacaoSenhaSMTP], [RecuperacaoSenhaAltUsuario], [RecuperacaoSenhaAltSenha] e [RecuperacaoSenhaSMTPPorta] não definidos no WebConfig.");
                    return;
                }

                var assunto = "Login e Senha de Acesso ao Backoffice Recarga Fácil";
                // Plain-text body with the user's name, an intro line, the login, the new
                // password, a closing and the sender name, separated by Environment.NewLine.
                var texto = new StringBuilder();
                texto.Append(nomeUsuario);
                texto.Append(Environment.NewLine);
                texto.Append("Segue abaixo a nova senha para acesso ao sistema.");
                texto.Append(Environment.NewLine);
                texto.Append("Login: " + login);
                texto.Append(Environment.NewLine);
                texto.Append("Nova Senha: " + novaSenha);
                texto.Append(Environment.NewLine);
                texto.Append(Environment.NewLine);
                texto.Append("Atenciosamente,");
                texto.Append(Environment.NewLine);
                texto.Append(Environment.NewLine);
                texto.Append(nomeRemetente);

                // The port text is parsed with int.Parse here, so a non-numeric value throws
                // inside this try.
                EmailHelper email = new EmailHelper(emailRemetente, nomeRemetente, emailUsuario,
                    null, assunto, texto.ToString(), false, MailPriority.High, smtpServidor, altUsuario, altSenha,
                    int.Parse(smtpPorta), smtpSSL, null);

                email.EnviarEmail();
            }
            catch (Exception ex)
            {
                // Rethrows with only the message, so the catch in btnEsqueciSenha_Click shows that
                // text. The original exception type and stack trace are not kept.
                throw new Exception(ex.Message);
            }
        }

        #endregion
    }
}
