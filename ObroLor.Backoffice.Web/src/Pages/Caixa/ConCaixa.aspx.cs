/*
 * Backs a query page for Caixas records. On first load it fills the agent-type, agent, agent-user
 * and status filters, restores any filters saved in session, and then either runs the search or
 * shows an empty grid. Lookup lists, search results and saved filters all live in session, so
 * postbacks rebind the controls from those copies instead of calling the services again. Searching
 * needs a start date and sends the filter values to ICaixaService.Obter. Printing reruns the
 * search, saves the filters, puts the rows and a filter summary in session, and redirects to the
 * report viewer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.Web;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Business.Enums;
using ObroLor.Backoffice.Core.Extension;
using ObroLor.Backoffice.Web.Library.Dev;
using Utils.Classes;

namespace ObroLor.Backoffice.Web.Pages.Caixa
{
    /// <summary>
    /// Inherits PermiteVisualizar and BotoesAcaoEspecifica from ConsultaBase, which Bind uses to
    /// decide which toolbar items are shown.
    /// </summary>
    public class ConCaixa : ConsultaBase
    {
        #region Atributos com Redirecionamentos
        
        /// <summary>
        /// Key of each grid row, set on the grid in Bind before the data is bound.
        /// </summary>
        private const string KeyField = "Caixa_Id";
        private const string PaginaRelatorio = "/Relatorios/VisualizaRelatorio.aspx";
        /// <summary>
        /// Sent to the report page as the UrlOrigem value when printing.
        /// </summary>
        private const string PaginaLocal = "/Caixa";
        #endregion

        #region Atributos do construtor de classe
        private readonly ICaixaService _caixaService;
        private readonly IAgenteService _agenteService;
        private readonly IAgenteTipoService _agenteTipoService;
        private readonly IAgenteUsuarioService _agenteUsuarioService;
        #endregion

        #region MyRegion

        protected ASPxMenu PageToolbar;
        protected ASPxSplitter splitter;
        protected ASPxFormLayout frmFiltro;
        protected ASPxDateEdit txtDataIni;
        protected ASPxDateEdit txtDataFin;
        protected ASPxGridLookup grdAgenteTipo;
        protected ASPxGridLookup grdAgente;
        protected ASPxGridLookup grdAgenteUsuario;
        protected ASPxComboBox ddlStatus;
        protected ASPxGridView grdConsulta;

        #endregion

        #region Propriedades
        /// <summary>
        /// Agent types from the service, kept in session so postbacks and the print header reuse
        /// them without a new service call. When nothing is stored, the getter returns a new empty
        /// list that is not itself stored.
        /// </summary>
        private List<AgenteTipos> ListaAgenteTipo
        {
            get
            {
                try
                {
                    List<AgenteTipos> _lista = Utilitarios.GetSession<List<AgenteTipos>>(this.Page, "ListaAgenteTipo");

                    if (_lista == null)
                    {
                        return new List<AgenteTipos>();
                    }
                    else
                    {
                        return _lista;
                    }
                }
                catch (Exception er)
                {
                    throw er;
                }
            }
            set { Utilitarios.AddSession<List<AgenteTipos>>(this.Page, "ListaAgenteTipo", value); }
        }

        /// <summary>
        /// Agents kept in session the same way; Imprimir reads each agent's Pessoa from here for
        /// the report header.
        /// </summary>
        private List<Agentes> ListaAgentes
        {
            get
            {
                try
                {
                    List<Agentes> _lista = Utilitarios.GetSession<List<Agentes>>(this.Page, "ListaAgentes");

                    if (_lista == null)
                    {
                        return new List<Agentes>();
                    }
                    else
                    {
                        return _lista;
                    }
                }
                catch (Exception er)
                {
                    throw er;
                }
            }
            set { Utilitarios.AddSession<List<Agentes>>(this.Page, "ListaAgentes", value); }
        }

        /// <summary>
        /// Agent users kept in session the same way; Imprimir reads each user's Nome from here.
        /// </summary>
        private List<AgenteUsuarios> ListaAgenteUsuarios
        {
            get
            {
                try
                {
                    List<AgenteUsuarios> _lista = Utilitarios.GetSession<List<AgenteUsuarios>>(this.Page, "ListaAgenteUsuarios");

                    if (_lista == null)
                    {
                        return new List<AgenteUsuarios>();
                    }
                    else
                    {
                        return _lista;
                    }
                }
                catch (Exception er)
                {
                    throw er;
                }
            }
            set { Utilitarios.AddSession<List<AgenteUsuarios>>(this.Page, "ListaAgenteUsuarios", value); }
        }

        /// <summary>
        /// Filter values saved before printing, by index: 0 start date text, 1 end date text, 2
        /// agent types, 3 agents, 4 users, 5 status value. Unlike the lists, it returns null when
        /// nothing is saved, and RecuperaFiltros uses that to tell a first visit from a return.
        /// </summary>
        public object[] Filtros
        {
            get
            {
                try
                {
                    return Utilitarios.GetSession<object[]>(this.Page, "Filtros");
                }
                catch (Exception er)
                {
                    throw er;
                }
            }
            set { Utilitarios.AddSession<object[]>(this.Page, "Filtros", value); }
        }

        /// <summary>
        /// Current search results, read straight from Session under their own key. They are bound
        /// to the grid, checked for the print button and handed to the report.
        /// </summary>
        private List<Caixas> Dados
        {
            get
            {
                try
                {
                    List<Caixas> dados = (List<Caixas>)Session["Dados_Caixas"];

                    if (dados == null)
                    {
                        return new List<Caixas>();
                    }
                    else
                    {
                        return dados;
                    }
                }
                catch (Exception er)
                {
                    throw er;
                }
            }
            set { this.Session.Add("Dados_Caixas", value); }
        }
        #endregion

        #region Construtor
        public ConCaixa(ICaixaService caixaService, IAgenteService agenteService, IAgenteUsuarioService usuarioAgenteService, 
                IAgenteTipoService agenteTipoService, IAgenteUsuarioService agenteUsuarioService)
        {
            _caixaService = caixaService;
            _agenteService = agenteService;
            _agenteUsuarioService = usuarioAgenteService;
            _agenteTipoService = agenteTipoService;
            _agenteUsuarioService = agenteUsuarioService;
        }
        #endregion

        #region Page_Load
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                #region Controle de Acesso

                // Applies the user's rights from session to the page before any data is loaded.
                Seguranca.ControlaAcesso(this.Page, Classes.SessionsRep.GetSession(this.Page, Classes.Sessoes.Direitos) as List<ItemAcesso>);

                #endregion

                CarregarAgenteTipo();
                CarregarAgente();
                CarregarAgenteUsuario();
                CarregarStatus(ddlStatus);

                // Filters must be restored before the action check, so a Pesquisar action reruns
                // the saved query rather than today's default.
                RecuperaFiltros();

                // When the request's action is Pesquisar, the filters run at once. Otherwise the
                // grid starts empty and results left in session by an earlier search are cleared.
                if (Utilitarios.GetAcao() == AcoesPagina.Pesquisar)
                {
                    Pesquisar();
                }
                else
                {
                    Dados = new List<Caixas>();
                    Bind();
                }
                txtDataIni.Focus();
            }
            else
            {
                // On postback the grid and lookups are rebound from the session copies, without
                // new service calls.
                Bind();
                BindAgenteTipo();
                BindAgente();
                BindAgenteUsuario();
            }
        }
        #endregion

        #region OnPreRender
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            if (string.IsNullOrEmpty(Request.QueryString["Id"])) // Exibe primeira página da grid caso não tenha parâmetros na Url
            {
                grdConsulta.PageIndex = 0;
                grdConsulta.FocusedRowIndex = 0;
            }
            else
            {
                // An Id in the query string is handed to GridViewDX.PosicionaLinha instead, to
                // position the grid on that record.
                GridViewDX.PosicionaLinha(grdConsulta, Request.QueryString["Id"]);
            }
        }
        #endregion

        #region Controls_Events

        /// <summary>
        /// Clearing the start date makes Pesquisar refuse to run until a new one is chosen.
        /// </summary>
        protected void txtDataIni_ButtonClick(object source, ButtonEditClickEventArgs e)
        {
            txtDataIni.Value = null;
        }

        protected void txtDataFin_ButtonClick(object source, ButtonEditClickEventArgs e)
        {
            txtDataFin.Value = null;
        }

        protected void ddlStatus_ButtonClick(object source, ButtonEditClickEventArgs e)
        {
            ddlStatus.SelectedItem = null;
        }

        /// <summary>
        /// Atualizar reruns the search and Imprimir prints; any other item only checks that a row
        /// is focused.
        /// </summary>
        protected void PageToolbar_ItemClick(object source, DevExpress.Web.MenuItemEventArgs e)
        {
            if (e.Item.Name == "Atualizar")
            {
                Pesquisar();
                return;
            }

            if (e.Item.Name == "Imprimir")
            {
                // The search runs again first, so the report prints the rows of the filters that
                // its header describes; without a start date it does not run and nothing prints.
                Pesquisar();
                // Stops here when there is no start date, since Pesquisar has already shown its
                // alert.
                if (txtDataIni.Value == null) return;
                // Filters are saved before Imprimir because it reads the lookup ids from Filtros,
                // and RecuperaFiltros restores them when this page loads again.
                GuardaFiltros();
                Imprimir();
                return;
            }
            
            TransacoesCT _registro = (TransacoesCT)grdConsulta.GetRow(grdConsulta.FocusedRowIndex);

            // With no focused row the grid returns null and the user gets an alert.
            if (_registro == null)
            {
                Utilitarios.Alerta(PageToolbar, "Nenhum registro selecionado");
                return;
            }
        }

        /// <summary>
        /// Both Value and Text are cleared, because Pesquisar and GuardaFiltros read the lookup's
        /// Text.
        /// </summary>
        protected void grdAgenteTipo_ButtonClick(object source, ButtonEditClickEventArgs e)
        {
            grdAgenteTipo.Value = null;
            grdAgenteTipo.Text = string.Empty;
        }

        protected void grdAgente_ButtonClick(object source, ButtonEditClickEventArgs e)
        {
            grdAgente.Value = null;
            grdAgente.Text = string.Empty;
        }

        protected void grdAgenteUsuario_ButtonClick(object source, ButtonEditClickEventArgs e)
        {
            grdAgenteUsuario.Value = null;
            grdAgenteUsuario.Text = string.Empty;
        }
        #endregion

        #region Metodos de Carregamento

        /// <summary>
        /// A service failure is rethrown as a plain Exception carrying only its message, so it ends
        /// the page load instead of showing an alert as the Bind methods do.
        /// </summary>
        private void CarregarAgenteTipo()
        {
            try
            {
                ListaAgenteTipo = _agenteTipoService.Obter().ToList();
                BindAgenteTipo();
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
        }

        private void CarregarAgenteUsuario()
        {
            try
            {
                ListaAgenteUsuarios = _agenteUsuarioService.ObterAll().ToList();
                BindAgenteUsuario();
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
        }

        /// <summary>
        /// Bind errors are shown as an alert on the lookup itself instead of being thrown.
        /// </summary>
        private void BindAgenteTipo()
        {
            try
            {
                grdAgenteTipo.DataSource = ListaAgenteTipo;
                grdAgenteTipo.DataBind();
            }
            catch (Exception er)
            {
                Utilitarios.Alerta(grdAgenteTipo, Utilitarios.MensagemErro(er));
            }
        }

        private void BindAgenteUsuario()
        {
            try
            {
                grdAgenteUsuario.DataSource = ListaAgenteUsuarios;
                grdAgenteUsuario.DataBind();
            }
            catch (Exception er)
            {
                Utilitarios.Alerta(grdAgenteUsuario, Utilitarios.MensagemErro(er));
            }
        }
        
        private void CarregarAgente()
        {
            try
            {
                ListaAgentes = _agenteService.Obter().ToList();
                BindAgente();
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
        }
        
        private void BindAgente()
        {
            try
            {
                grdAgente.DataSource = ListaAgentes;
                grdAgente.DataBind();
            }
            catch (Exception er)
            {
                Utilitarios.Alerta(grdAgente, Utilitarios.MensagemErro(er));
            }
        }

        /// <summary>
        /// Items are built from every CaixaSituacao value: Id is the enum's integer and Nome is the
        /// text GetDescription gives. The combo's value is that integer, which Pesquisar converts
        /// and RecuperaFiltros looks up again.
        /// </summary>
        private void CarregarStatus(ASPxComboBox combo)
        {
            try
            {
                combo.DataSource = Enum.GetValues(typeof(CaixaSituacao)).Cast<CaixaSituacao>().Select(t => new
                {
                    Id = (int)t,
                    Nome = t.GetDescription()
                });
                combo.TextField = "Nome";
                combo.ValueField = "Id";
                combo.DataBind();
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
        }

        #endregion

        #region MyRegion

        
        private void Pesquisar()
        {
            if (txtDataIni.Value != null)
            {
                try
                {
                    DateTime _dataIni = Convert.ToDateTime(txtDataIni.Value);
                    // With no end date the search runs up to today at 23:59:59. For example, a
                    // start on the first of the month with an empty end covers the month up to the
                    // end of today.
                    DateTime _dataFin = txtDataFin.Value != null ? Convert.ToDateTime(txtDataFin.Value) : DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59);
                    // Lookup filters pass the control's Text, or null when it is empty. Imprimir
                    // treats that same text as comma-separated ids, for example "3,7" for two
                    // agent types.
                    string _agenteTipo = string.IsNullOrEmpty(grdAgenteTipo.Text) ? null : grdAgenteTipo.Text;
                    string _agente = string.IsNullOrEmpty(grdAgente.Text) ? null : grdAgente.Text;
                    string _usuario = string.IsNullOrEmpty(grdAgenteUsuario.Text) ? null : grdAgenteUsuario.Text;
                    // Status is the selected enum integer, or null to include every status.
                    int? _status = ddlStatus.SelectedItem != null ? Convert.ToInt32(ddlStatus.SelectedItem.Value) : (int?)null;

                    // Results go into session before Bind, because Bind reads them from there.
                    Dados = _caixaService.Obter(_dataIni, _dataFin, _agenteTipo, _agente, _usuario, _status).ToList();
                    Bind();
                }
                catch (Exception er)
                {
                    Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(er));
                }
            }
            else
            {
                Utilitarios.Alerta(PageToolbar, "Selecione uma data de inicio para consultar!");
                txtDataIni.Focus();
            }
        }

        private void Bind()
        {
            try
            {
                grdConsulta.KeyFieldName = KeyField;
                grdConsulta.DataSource = Dados;
                grdConsulta.DataBind();
                // Expands every group so grouped rows are shown open after each bind.
                grdConsulta.ExpandAll();

                //Regras de acesso e perfil
                PageToolbar.Items.FindByName("Atualizar").Visible = PermiteVisualizar;
                // Imprimir appears only when the user has the btnImprimir action and the last
                // search returned rows, so an empty search hides it.
                PageToolbar.Items.FindByName("Imprimir").Visible = Seguranca.HabilitaBotaoAcaoEspecifica(base.BotoesAcaoEspecifica, "btnImprimir") && Dados.Any();
            }
            catch (Exception er)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(er));
            }
        }

        private void GuardaFiltros()
        {
            // Keeps the index order that Filtros uses. Dates are stored as display text and the
            // status as the combo value, which is null when nothing is selected.
            Filtros = new object[]
                      {
                          txtDataIni.Text,
                          txtDataFin.Text,
                          grdAgenteTipo.Text,
                          grdAgente.Text,
                          grdAgenteUsuario.Text,
                          ddlStatus.Value
                      };
        }

        private void RecuperaFiltros()
        {
            if (Filtros != null)
            {
                // Empty saved texts become null so the controls are cleared. A saved null status
                // leaves no item selected, and any other saved status is matched back to its combo
                // item by integer.
                txtDataIni.Value = string.IsNullOrEmpty(Filtros[0].ToString()) ? (DateTime?)null : Convert.ToDateTime(Filtros[0].ToString());
                txtDataFin.Value = string.IsNullOrEmpty(Filtros[1].ToString()) ? (DateTime?)null : Convert.ToDateTime(Filtros[1].ToString());
                grdAgenteTipo.Text = !string.IsNullOrEmpty(Filtros[2].ToString()) ? Filtros[2].ToString() : null;
                grdAgente.Text = !string.IsNullOrEmpty(Filtros[3].ToString()) ? Filtros[3].ToString() : null;
                grdAgenteUsuario.Text = !string.IsNullOrEmpty(Filtros[4].ToString()) ? Filtros[4].ToString() : null;
                ddlStatus.SelectedItem = Filtros[5] != null ? ddlStatus.Items.FindByValue(Convert.ToInt32(Filtros[5])) : null;
            }
            else
            {
                // On a first visit with no saved filters, the start date defaults to today so a
                // search can run straight away.
                txtDataIni.Date = DateTime.Today;
            }
        }

        private void Imprimir()
        {
            try
            {
                if (Dados.Count > 0)
                {
                    // The report page reads the report class, the rows and the filter text from
                    // these session keys.
                    this.Session.Add("XTRAREPORTS_CLASSE", "REL_CAIXA");
                    this.Session.Add("XTRAREPORTS_DS", Dados);

                    string _agenteTipo = string.Empty;
                    // Each comma-separated id is looked up in the session list and the names are
                    // joined with ", ", so "3,7" gives the name of type 3, a comma, then the name
                    // of type 7. An id not in the list makes FindLast return null; reading its
                    // name then throws, which ends in the alert below.
                    if (!string.IsNullOrEmpty(Filtros[2].ToString()))
                    {
                        foreach (string codigoTipoAgente in Filtros[2].ToString().Split(','))
                        {
                            if (string.IsNullOrEmpty(_agenteTipo))
                            {
                                _agenteTipo = ListaAgenteTipo.FindLast(t => t.AgenteTipo_Id == Convert.ToInt32(codigoTipoAgente)).Nome;
                            }
                            else
                            {
                                _agenteTipo += ", " + ListaAgenteTipo.FindLast(t => t.AgenteTipo_Id == Convert.ToInt32(codigoTipoAgente)).Nome;
                            }
                        }
                    }

                    // The same joining is done for agents, using each agent's Pessoa.
                    string _agente = string.Empty;
                    if (!string.IsNullOrEmpty(Filtros[3].ToString()))
                    {
                        foreach (string codigoAgente in Filtros[3].ToString().Split(','))
                        {
                            if (string.IsNullOrEmpty(_agente))
                            {
                                _agente = ListaAgentes.FindLast(t => t.Agente_Id == Convert.ToInt32(codigoAgente)).Pessoa;
                            }
                            else
                            {
                                _agente += ", " + ListaAgentes.FindLast(t => t.Agente_Id == Convert.ToInt32(codigoAgente)).Pessoa;
                            }
                        }
                    }

                    // And for agent users, using each user's Nome.
                    string _usuario = string.Empty;
                    if (!string.IsNullOrEmpty(Filtros[4].ToString()))
                    {
                        foreach (string codigoUsuario in Filtros[4].ToString().Split(','))
                        {
                            if (string.IsNullOrEmpty(_usuario))
                            {
                                _usuario = ListaAgenteUsuarios.FindLast(t => t.Usuario_Id == Convert.ToInt32(codigoUsuario)).Nome;
                            }
                            else
                            {
                                _usuario += ", " + ListaAgenteUsuarios.FindLast(t => t.Usuario_Id == Convert.ToInt32(codigoUsuario)).Nome;
                            }
                        }
                    }

                    StringBuilder _strFiltro = new StringBuilder();
                    // The end shown is the entered end, or today at 23:59:59, the same default
                    // Pesquisar used, so the header matches the query. Each line also gets an
                    // extra newline, leaving a blank line between entries.
                    _strFiltro.AppendLine("Período: " + Convert.ToDateTime(txtDataIni.Value).ToString("dd/MM/yyyy HH:mm:ss") + " Até: " + (txtDataFin.Text != string.Empty ? Convert.ToDateTime(txtDataFin.Value).ToString("dd/MM/yyyy HH:mm:ss") : DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59).ToString("dd/MM/yyyy HH:mm:ss")) + "\n");
                    _strFiltro.AppendLine("Tipo(s) Agente: " + (string.IsNullOrEmpty(_agenteTipo) ? "Todos" : _agenteTipo) + "\n");
                    _strFiltro.AppendLine("Agente(s): " + (string.IsNullOrEmpty(_agente) ? "Todos" : _agente) + "\n");
                    _strFiltro.AppendLine("Usuário(s): " + (string.IsNullOrEmpty(_usuario) ? "Todos" : _usuario) + "\n");
                    _strFiltro.AppendLine("Status: " + (ddlStatus.SelectedItem == null ? "Todos" : ddlStatus.SelectedItem.Text));

                    this.Session.Add("XTRAREPORTS_FILTRO", _strFiltro.ToString());

                    // Redirects to the report viewer, passing this page as UrlOrigem.
                    Response.Redirect(Utilitarios.Redirecionar(PaginaRelatorio, AcoesPagina.Default, "UrlOrigem", PaginaLocal));
                }
                else
                {
                    // Reached only when the last search returned no rows.
                    Utilitarios.Alerta(PageToolbar, "Nenhum lançamento encontrado!");
                }
            }
            catch (Exception er)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(er));
            }
        }
        #endregion
    }
}
