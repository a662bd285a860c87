/*
 * Drives the form page for adding, editing or viewing one agent. On the first request it checks
 * access rights and then, based on the page action, fills the type and person combos; for edit and
 * view it also loads the record whose Id is in the query string from the agent list that the list
 * page keeps in session under "Dados_Agentes". Toolbar clicks build an entity from the controls,
 * send it to the agent service and update the same session list. They then redirect either back to
 * the list page with the saved Id or to a blank include form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using DevExpress.Web;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Web.Classes;
using Utils.Classes;

namespace ObroLor.Backoffice.Web.Pages.Agente
{
    public class CadAgente : CadastroBase
    {
        /// <summary>
        /// Target of the back button and of "save and return"; the list page reads the Id passed
        /// with it to refresh and reposition its grid.
        /// </summary>
        public const string PaginaConsulta = "/Agente";

        // Definição das variáveis
        readonly IAgenteTipoService _agenteTipoService;
        readonly IAgenteService _agenteService;
        readonly IPessoaService _pessoaService;

        protected ASPxMenu menuToolbar;
        protected ASPxFormLayout frmCadastro;
        protected ASPxComboBox ddlTipo;
        protected ASPxComboBox ddlIdPessoa;
        protected ASPxTextBox txtFoneCel;
        protected ASPxTextBox txtEmail;
        protected ASPxMemo txtObs;
        protected ASPxCheckBox chStatus;

        /// <summary>
        /// Kept in view state rather than in a field because the page object is rebuilt on every
        /// request and the save postback still needs the agent id.
        /// </summary>
        decimal? Id
        {
            get
            {
                try { return (decimal?)ViewState["Id"]; }
                catch (Exception){ throw; }
            }
            set
            {
                ViewState["Id"] = value;
            }
        }

        /// <summary>
        /// Session list shared with the list page under the same key; the list page fills it when
        /// it searches and this form reads and updates it. When nothing is stored, a new empty list
        /// is returned.
        /// </summary>
        List<Agentes> Dados
        {
            get
            {
                try { return (List<Agentes>)Page.Session["Dados_Agentes"] ?? new List<Agentes>();}
                catch (Exception){ throw;}
            }
            set {Page.Session.Add("Dados_Agentes", value);}
        }

        // Métodos da tela

        public CadAgente(IAgenteTipoService agenteTipoService, IAgenteService agenteService , IPessoaService pessoaService)
        {
            _agenteTipoService = agenteTipoService;
            _agenteService = agenteService;
            _pessoaService = pessoaService;
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs only on the first request; on postbacks the toolbar handler works with
            // the posted control values and the Id kept in view state.
            if (IsPostBack) return;
            // Access rights are applied before any preparation, so the permission flags used below
            // reflect the logged-in user.
            Seguranca.ControlaAcesso(Page, (List<ItemAcesso>)SessionsRep.GetSession(Page, Sessoes.Direitos));
            // An action other than these three leaves the form without loaded combos or toolbar
            // settings.
            switch (Utilitarios.GetAcao())
            {
                case AcoesPagina.Visualizar: PreparaVisualizacao(); break;
                case AcoesPagina.Incluir: PreparaInclusao(); break;
                case AcoesPagina.Alterar: PreparaAlteracao(); break;
            }
        }
        protected void menuToolbar_ItemClick(object source, MenuItemEventArgs e)
        {
            switch (e.Item.Name)
            {
                case "Voltar": Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Default)); break;
                case "SalvarNovo": Salvar(false); break;
                case "SalvarVoltar": Salvar(true); break;
            }
        }

        /// <summary>
        /// Decimal ids are converted to int before being set as combo values. Situacao 1 checks the
        /// box and any other value clears it. A null record makes the member access throw, and the
        /// rethrown message reaches the caller's alert.
        /// </summary>
        void PreencheCampos(Agentes inf)
        {
            try
            {
                ddlTipo.Value = Convert.ToInt32(inf.AgenteTipo_Id);
                ddlIdPessoa.Value = Convert.ToInt32(inf.IdPessoa);
                txtFoneCel.Value = inf.Celular;
                txtEmail.Value = inf.Email;
                txtObs.Value = inf.Observacao;
                chStatus.Checked = (inf.Situacao == 1);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Agente_Id falls back to 0 when no Id is held, which is the inclusion case. A blank
        /// observation becomes null so that, on edit, an untouched empty memo still compares equal
        /// to a stored null. Situacao is written as 1 or 0, mirroring PreencheCampos.
        /// </summary>
        Agentes PreencherObjeto()
        {
            return new Agentes
            {
                Agente_Id = Id ?? 0,
                AgenteTipo_Id = Convert.ToDecimal(ddlTipo.Value),
                IdPessoa = Convert.ToDecimal(ddlIdPessoa.Value),
                Celular = txtFoneCel.Value.ToString(),
                Email = txtEmail.Value.ToString(),
                Observacao = String.IsNullOrEmpty(txtObs.Text) ? null : txtObs.Text,
                Situacao = chStatus.Checked ? 1 : 0
            };
        }
        void PreparaInclusao()
        {
            try
            {
                // Inicializa campos
                CarregarTipos();
                CarregarPessoas();
                // New agents start as active.
                chStatus.Checked = true;
                
                // Habilita os botões de ações corretos
                ddlTipo.Focus();
                menuToolbar.Items.FindByName("SalvarNovo").Visible = PermiteIncluir;
                // Save-and-return is offered if the user may either include or alter.
                menuToolbar.Items.FindByName("SalvarVoltar").Visible = PermiteAlterar || PermiteIncluir;
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(menuToolbar, Utilitarios.MensagemErro(ex));
            }
        }
        void PreparaAlteracao()
        {
            try
            {
                // Carregar campos FK
                CarregarTipos();
                CarregarPessoas();
                
                // Carrega os campos e habilita os botões de ações corretos
                Id = String.IsNullOrEmpty(Request.QueryString["Id"]) ? (decimal?)null : decimal.Parse(Request.QueryString["Id"]);
                // The record comes only from the session list, not from the service, so it must
                // have been loaded by the list page.
                var queryResult = Dados.FirstOrDefault(t => t.Agente_Id == Id.Value);
                PreencheCampos(queryResult);
                menuToolbar.Items.FindByName("SalvarNovo").Visible = PermiteIncluir;
                menuToolbar.Items.FindByName("SalvarVoltar").Visible = PermiteAlterar || PermiteIncluir;
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(menuToolbar, Utilitarios.MensagemErro(ex));
            }
        }
        void PreparaVisualizacao()
        {
            try
            {
                // Carregar campos FK
                CarregarTipos();
                CarregarPessoas();
                
                // Carrega os campos e prepara os objetos para a visualização
                Id = String.IsNullOrEmpty(Request.QueryString["Id"]) ? (decimal?)null : decimal.Parse(Request.QueryString["Id"]);
                var queryResult = Dados.FirstOrDefault(t => t.Agente_Id == Id.Value);
                PreencheCampos(queryResult);
                // View mode locks every input and hides both save buttons, so the page cannot post
                // a save.
                ddlTipo.ReadOnly = true;
                ddlIdPessoa.ReadOnly = true;
                txtEmail.ReadOnly = true;
                txtFoneCel.ReadOnly = true;
                txtObs.ReadOnly = true;
                chStatus.ReadOnly = true;
                menuToolbar.Items.FindByName("SalvarNovo").Visible = false;
                menuToolbar.Items.FindByName("SalvarVoltar").Visible = false;
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(menuToolbar, Utilitarios.MensagemErro(ex));
            }
        }
        void Salvar(bool fechar)
        {
            // Permissions are rechecked here, not only through button visibility, because the
            // action is read again from the request at save time.
            if ((Utilitarios.GetAcao() == AcoesPagina.Incluir) && (!PermiteIncluir))
            {
                Utilitarios.Alerta(Page, "O usuário logado não pode incluir registros.");
                return;
            }
            if ((Utilitarios.GetAcao() == AcoesPagina.Alterar) && (!PermiteAlterar))
            {
                Utilitarios.Alerta(Page, "O usuário logado não pode alterar registros.");
                return;
            }
            try
            {
                // Preparar o objeto
                var objeto = PreencherObjeto();
                // On inclusion the service is called first and only then is the object added to
                // the cached list. Id takes whatever Agente_Id the object holds after the service
                // call.
                if (Utilitarios.GetAcao() == AcoesPagina.Incluir)
                {
                    _agenteService.Incluir(objeto);
                    Dados.Add(objeto);
                    Id = objeto.Agente_Id;
                }
                else if (Utilitarios.GetAcao() == AcoesPagina.Alterar)
                {
                    // Every editable field is compared with the cached copy, and the service is
                    // called only if at least one differs. For example, changing only the e-mail
                    // makes the condition true, Alterar runs, and the cached entry is replaced.
                    // With nothing changed no call is made, but the redirect still happens.
                    var selecionado = Dados.FirstOrDefault(t => t.Agente_Id == Id.Value);
                    if (selecionado.AgenteTipo_Id != objeto.AgenteTipo_Id || selecionado.IdPessoa != objeto.IdPessoa ||
                        selecionado.Celular != objeto.Celular || selecionado.Email != objeto.Email ||
                        selecionado.Observacao != objeto.Observacao || selecionado.Situacao != objeto.Situacao)
                    {
                        _agenteService.Alterar(objeto);
                        Dados.Remove(selecionado);
                        Dados.Add(objeto);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(menuToolbar, Utilitarios.MensagemErro(ex));
                // On failure the user stays on the form with the entered values instead of being
                // redirected.
                return;
            }
            // Save-and-return goes to the list with the Atualizar action and the Id, so the list
            // reloads from the service and focuses this row. Otherwise the same page reopens in
            // include mode with empty fields.
            if (fechar) Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Atualizar, "Id", Id));
            else Response.Redirect(Utilitarios.Redirecionar(Page.Request.Path, AcoesPagina.Incluir));
        }
        // Carregar Dependências
        void CarregarTipos()
        {
            try
            {
                ddlTipo.DataSource = _agenteTipoService.Obter();
                // TextField and ValueField must match property names on the entities returned by
                // the service.
                ddlTipo.TextField = "Nome";
                ddlTipo.ValueField = "AgenteTipo_Id";
                ddlTipo.DataBind();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        void CarregarPessoas()
        {
            try
            {
                ddlIdPessoa.DataSource = _pessoaService.Obter();
                ddlIdPessoa.TextField = "NomeRSocial";
                ddlIdPessoa.ValueField = "IdPessoa";
                ddlIdPessoa.DataBind();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
