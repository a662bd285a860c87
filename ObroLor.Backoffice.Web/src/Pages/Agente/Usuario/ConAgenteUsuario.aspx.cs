/*
 * Lists agent users in a grid, optionally filtered by agent, and acts on the focused row. Search
 * results are cached in session as Dados and the agent list as Agente_lista. Every postback
 * rebinds the grid and the combo box from these caches instead of querying again. Before leaving
 * for the form page, the agent filter is stored in session and restored on the next first load;
 * there, an Atualizar action reruns the search and any other action shows the cached rows.
 * Deleting and password reset work on the cached row object, then call the service.
 */
using DevExpress.Web;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Web.Classes;
using ObroLor.Backoffice.Web.Library.Dev;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Web.Security;
using Utils.Classes;

namespace ObroLor.Backoffice.Web.Pages.Agente.Usuario
{
    public class ConAgenteUsuario : ConsultaBase
    {
        private readonly IAgenteUsuarioService _agenteUsuarioService;
        private readonly IAgenteService _agenteService;
        private readonly IUsuarioService _usuarioService;

        protected ASPxMenu PageToolbar;
        protected ASPxSplitter splitter;
        protected ASPxFormLayout frmFiltro;
        protected ASPxComboBox ddlIdAgente;
        protected ASPxGridView grdConsulta;

        public ConAgenteUsuario(IAgenteUsuarioService agenteUsuarioService,
            IAgenteService agenteService,
            IUsuarioService usuarioService)
        {
            _agenteUsuarioService = agenteUsuarioService;
            _agenteService = agenteService;
            _usuarioService = usuarioService;
        }

        /// <summary>
        /// Grid key; the same Usuario_Id is passed as Id to the form page.
        /// </summary>
        private const string KeyField = "Usuario_Id";

        private const string PaginaForm = "/UsuarioAgente/Form";

        /// <summary>
        /// While a list is stored, each read returns that same instance, so Remove in Excluir edits
        /// the cached results directly.
        /// </summary>
        private List<AgenteUsuarios> Dados
        {
            get
            {
                try { return (List<AgenteUsuarios>)Page.Session["Dados_AgenteUsuarios"] ?? new List<AgenteUsuarios>(); }
                catch (Exception e) { throw e; }
            }
            set { Page.Session.Add("Dados_AgenteUsuarios", value); }
        }

        private List<Agentes> Agente_lista
        {
            get
            {
                try { return Utilitarios.GetSession<List<Agentes>>(this, "Agente_lista"); }
                catch (Exception e) { throw e; }
            }
            set { Utilitarios.AddSession<List<Agentes>>(this, "Agente_lista", value); }
        }

        /// <summary>
        /// Holds the agent filter across the trip to the form page; index 0 is the selected agent
        /// value.
        /// </summary>
        public object[] Filtros
        {
            get
            {
                try { return Utilitarios.GetSession<object[]>(this, "Filtros"); }
                catch (Exception e) { throw e; }
            }
            set { Utilitarios.AddSession<object[]>(this, "Filtros", value); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Agents must be loaded before RecuperaFiltros, because restoring the filter looks
                // the stored value up among the combo box items.
                Seguranca.ControlaAcesso(Page, (List<ItemAcesso>)SessionsRep.GetSession(Page, Sessoes.Direitos));
                CarregarAgentes();
                RecuperaFiltros();

                if (Utilitarios.GetAcao() == AcoesPagina.Atualizar)
                    Pesquisar();
                else
                    Bind();

                grdConsulta.Focus();
            }
            else
            {
                // The grid and combo box are rebound from the session caches on every postback, so
                // their data exists when row lookups and toolbar events run.
                Bind();
                BindAgentes();
            }
        }

        /// <summary>
        /// Without an Id in the query, the grid opens on its first page and row. With one, as when
        /// returning from the form, that id is handed to GridViewDX.PosicionaLinha.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            var id = Request.QueryString["Id"];
            if (string.IsNullOrEmpty(id))
            {
                grdConsulta.PageIndex = 0;
                grdConsulta.FocusedRowIndex = 0;
            }
            else
            {
                GridViewDX.PosicionaLinha(grdConsulta, id);
            }
        }

        /// <summary>
        /// Incluir and Atualizar need no selection and return early. Every other item needs the
        /// focused row, and when none is returned the user gets an alert.
        /// </summary>
        protected void PageToolbar_ItemClick(object source, MenuItemEventArgs e)
        {
            if (e.Item.Name == "Incluir")
            {
                GuardaFiltros();
                Response.Redirect(Utilitarios.Redirecionar(PaginaForm, AcoesPagina.Incluir, null));
                return;
            }
            if (e.Item.Name == "Atualizar")
            {
                Pesquisar();
                return;
            }

            var selecionado = (AgenteUsuarios)grdConsulta.GetRow(grdConsulta.FocusedRowIndex);
            if (selecionado == null)
            {
                Utilitarios.Alerta(PageToolbar, "Nenhum registro selecionado");
                return;
            }

            if (e.Item.Name == "Alterar")
            {
                GuardaFiltros();
                Response.Redirect(Utilitarios.Redirecionar(PaginaForm, AcoesPagina.Alterar, "Id", selecionado.Usuario_Id));
            }
            else if (e.Item.Name == "Visualizar")
            {
                GuardaFiltros();
                Response.Redirect(Utilitarios.Redirecionar(PaginaForm, AcoesPagina.Visualizar, "Id", selecionado.Usuario_Id));
            }
            else if (e.Item.Name == "Excluir")
            {
                Excluir(selecionado);
            }
            else if (e.Item.Name == "Senha")
            {
                RedefinirSenha(selecionado);
            }
        }

        /// <summary>
        /// Clearing the combo box makes the next search use ObterAll.
        /// </summary>
        protected void ddlIdAgente_ButtonClick(object source, DevExpress.Web.ButtonEditClickEventArgs e)
        {
            ddlIdAgente.SelectedItem = null;
        }

        private void Pesquisar()
        {
            try
            {
                // The combo value is converted to int, and no selection means all agent users are
                // fetched. For example, with agent 12 selected, ObterByAgente(12) is called and
                // its result replaces Dados.
                int? idAgente = ddlIdAgente.Value == null ? (int?)null : Convert.ToInt32(ddlIdAgente.Value);

                if (idAgente != null)
                {
                    Dados = _agenteUsuarioService.ObterByAgente(idAgente.Value).ToList();
                }
                else
                {
                    Dados = _agenteUsuarioService.ObterAll().ToList();
                }

                Bind();
            }
            catch (Exception e)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(e));
            }
        }

        /// <summary>
        /// Rows are sorted by Nome for display only, and Dados keeps its own order. Toolbar buttons
        /// follow the page permissions: Atualizar shows when any of the four is granted, and Senha
        /// is governed by the btnRedefinirSenha specific action.
        /// </summary>
        private void Bind()
        {
            try
            {
                grdConsulta.KeyFieldName = KeyField;
                grdConsulta.DataSource = Dados.OrderBy(t => t.Nome).ToList();
                grdConsulta.DataBind();
                grdConsulta.ExpandAll();

                PageToolbar.Items.FindByName("Incluir").Visible = PermiteIncluir;
                PageToolbar.Items.FindByName("Alterar").Visible = PermiteAlterar;
                PageToolbar.Items.FindByName("Visualizar").Visible = PermiteVisualizar;
                PageToolbar.Items.FindByName("Excluir").Visible = PermiteExcluir;
                PageToolbar.Items.FindByName("Atualizar").Visible = PermiteIncluir || PermiteAlterar || PermiteVisualizar || PermiteExcluir;
                PageToolbar.Items.FindByName("Senha").Visible = Seguranca.HabilitaBotaoAcaoEspecifica(BotoesAcaoEspecifica, "btnRedefinirSenha");
            }
            catch (Exception e)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(e));
            }
        }

        /// <summary>
        /// The service delete runs first. Only when it succeeds is the row removed from the cached
        /// list and the grid rebound, so a failed delete leaves the list as it was.
        /// </summary>
        private void Excluir(AgenteUsuarios selecionado)
        {
            if (!PermiteExcluir)
            {
                Utilitarios.Alerta(PageToolbar, "O usuário logado não pode excluir registros.");
                return;
            }
            try
            {
                _agenteUsuarioService.Excluir(selecionado);
                // The row came from the grid bound to Dados, so it is the object held in the
                // cached list.
                Dados.Remove(selecionado);
                Bind();
            }
            catch (Exception e)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(e));
            }
        }

        /// <summary>
        /// Errors here are rethrown with their message only and are not caught in Page_Load.
        /// </summary>
        private void CarregarAgentes()
        {
            try
            {
                Agente_lista = _agenteService.Obter().ToList();
                BindAgentes();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        private void BindAgentes()
        {
            try
            {
                ddlIdAgente.DataSource = Agente_lista;
                // The combo box shows the Pessoa field, while the value used for filtering is
                // Agente_Id.
                ddlIdAgente.TextField = "Pessoa";
                ddlIdAgente.ValueField = "Agente_Id";
                ddlIdAgente.DataBind();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        private void GuardaFiltros()
        {
            Filtros = new object[] { ddlIdAgente.Value };
        }

        private void RecuperaFiltros()
        {
            if (Filtros != null)
            {
                // If the stored agent is not among the loaded items, FindByValue returns null and
                // the filter comes back empty.
                if (Filtros[0] != null)
                    ddlIdAgente.SelectedItem = ddlIdAgente.Items.FindByValue(Filtros[0]);
            }
        }

        /// <summary>
        /// Order matters: the new password is emailed before it is stored, so if sending fails the
        /// catch shows the error and the stored password is left unchanged. The MD5 hash, not the
        /// plain text, is written to the user record.
        /// </summary>
        private void RedefinirSenha(AgenteUsuarios selecionado)
        {
            try
            {
                string novaSenha = _usuarioService.NovaSenha();
                string hashNovaSenha = FormsAuthentication.HashPasswordForStoringInConfigFile(novaSenha, "MD5");

                // The login shown in the email is the user's CPFCNPJ.
                EnviarEmail(selecionado.CPFCNPJ, novaSenha, selecionado.Email, selecionado.Nome);

                selecionado.Senha = hashNovaSenha;

                _agenteUsuarioService.Alterar(selecionado);
                Utilitarios.Alerta(PageToolbar, "Senha Redefinida com sucesso! Foi enviado um e-mail para " + selecionado.Email);
            }
            catch (Exception e)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(e));
            }
        }
        private void EnviarEmail(string login, string novaSenha, string emailUsuario, string nomeUsuario)
        {
            try
            {
                var emailRemetente = System.Configuration.ConfigurationManager.AppSettings["RecuperacaoSenhaEmail"];
                var nomeRemetente = System.Configuration.ConfigurationManager.AppSettings["RecuperacaoSenhaNomeRemetente"];
                var smtpRemetente = System.Configuration.ConfigurationManager.AppSettings["RecuperacaoSenhaSMTP"];
                var altLogin = System.Configuration.ConfigurationManager.AppSettings["RecuperacaoSenhaAltUsuario"];
                var altSenha = System.Configuration.ConfigurationManager.AppSettings["RecuperacaoSenhaAltSenha"];
                var portaSmtp = System.Configuration.ConfigurationManager.AppSettings["RecuperacaoSenhaSMTPPorta"];
                // The SSL flag is parsed before the check below, so it must be present and read
                // true or false, or bool.Parse throws first.
                var sslSmtpMail = bool.Parse(System.Configuration.ConfigurationManager.AppSettings["RecuperacaoSenhaSMTPSSL"]);

                // All six text settings must be set; any empty one stops the send with a message
                // listing them.
                if ((String.IsNullOrEmpty(emailRemetente) || String.IsNullOrEmpty(nomeRemetente) 
                    || String.IsNullOrEmpty(smtpRemetente)) || String.IsNullOrEmpty(altLogin) 
                    || String.IsNullOrEmpty(altSenha) || String.IsNullOrEmpty(portaSmtp))
                {
                    throw new Exception("Funcionalidade indisponível no momento ! Detalhes: Parâmetros [RecuperacaoSenhaEmail], [RecuperacaoSenhaNomeRemetente], [RecuperacaoSenhaSMTP], [RecuperacaoSenhaAltUsuario], [RecuperacaoSenhaAltSenha] e [RecuperacaoSenhaSMTPPorta] não definidos no WebConfig.");
                }

                var assunto = "Login e Senha de Acesso à POS Recarga Fácil";

                // The plain text body holds the user name, an intro line, the login, the new
                // password, a blank line, the closing and the sender name, separated by
                // Environment.NewLine.
                StringBuilder corpoEmail = new StringBuilder();

                corpoEmail.Append(nomeUsuario);
                corpoEmail.Append(Environment.NewLine);
                corpoEmail.Append("Segue abaixo a nova senha para acesso ao sistema.");
                corpoEmail.Append(Environment.NewLine);
                corpoEmail.Append("Login: " + login);
                corpoEmail.Append(Environment.NewLine);
                corpoEmail.Append("Nova Senha: " + novaSenha);
                corpoEmail.Append(Environment.NewLine);
                corpoEmail.Append(Environment.NewLine);
                corpoEmail.Append("Atenciosamente,");
                corpoEmail.Append(Environment.NewLine);
                corpoEmail.Append(Environment.NewLine);
                corpoEmail.Append(nomeRemetente);

                // The port is parsed from configuration, so a non-numeric value throws here, and
                // the catch passes the message up to RedefinirSenha.
                var email = new EmailHelper(emailRemetente, nomeRemetente, emailUsuario, null, assunto, corpoEmail.ToString(), false, MailPriority.High, smtpRemetente, altLogin, altSenha, Int32.Parse(portaSmtp), sslSmtpMail);
                email.EnviarEmail();


            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

    }
}
