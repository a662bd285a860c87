/*
 * Lets the user filter records by generation and due-date ranges, agent type, agent and two SimNao
 * combos, loads them through ICaixaTituloService and shows them in a DevExpress grid. Lookup
 * lists, result rows and saved filters live in session, so postbacks rebind every control from
 * session without calling the services again. On first load the page checks access, fills the
 * lookups and combos, restores saved filters, and then either searches or shows an empty grid. The
 * Imprimir toolbar item stores the rows and a filter summary in session and redirects to the
 * report viewer. OnPreRender then focuses a grid row chosen from the hidden field or the query
 * string.
 */
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Business.Enums;
using ObroLor.Backoffice.Core.Extension;
using ObroLor.Backoffice.Web.Classes;
using ObroLor.Backoffice.Web.Library;
using ObroLor.Backoffice.Web.Library.Dev;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using Utils.Classes;

namespace ObroLor.Backoffice.Web.Pages.Caixa.Titulo
{
    public class ConCaixaTitulo : ConsultaBase
    {
        #region Variáveis

        /// <summary>
        /// Serves as the grid's KeyFieldName and as the hidden-field key read in OnPreRender, so it
        /// has to name a member of the bound CaixasTitulos rows.
        /// </summary>
        private const string KeyField = "Caixa_Fcht_Tit_Id";

        private const string PaginaRelatorio = "/Relatorios/VisualizaRelatorio.aspx";
        /// <summary>
        /// Sent to the report page as UrlOrigem.
        /// </summary>
        private const string PaginaLocal = "/Titulo";

        private readonly ICaixaTituloService _caixaTituloService;
        private readonly IAgenteTipoService _agenteTipoService;
        private readonly IAgenteService _agenteService;
      
        #endregion

        #region Propriedades Controles

        protected DevExpress.Web.ASPxMenu PageToolbar;
        protected DevExpress.Web.ASPxSplitter splitter;
        protected DevExpress.Web.ASPxFormLayout frmFiltro;
        protected DevExpress.Web.ASPxDateEdit txtDataGerIni;
        protected DevExpress.Web.ASPxDateEdit txtDataGerFin;
        protected DevExpress.Web.ASPxDateEdit txtDataVenctoIni;
        protected DevExpress.Web.ASPxDateEdit txtDataVenctoFin;
        protected DevExpress.Web.ASPxGridLookup grdAgenteTipo;
        protected DevExpress.Web.ASPxGridLookup grdAgente;
        protected DevExpress.Web.ASPxComboBox ddlPago;
        protected DevExpress.Web.ASPxComboBox ddlVencido;        
        protected DevExpress.Web.ASPxGridView grdConsulta;
        protected DevExpress.Web.ASPxHiddenField hfCaixa_Fcht_Tit_Id;

        #endregion

        #region Propriedades
        /// <summary>
        /// Session-backed, filled once on first load. A missing entry yields a fresh empty list, so
        /// binding works without a null check, but items added to that fresh list are not stored.
        /// </summary>
        private List<AgenteTipos> ListaAgenteTipo
        {
            get
            {
                try
                {
                    List<AgenteTipos> objAgenteTipos = Utils.Classes.Utilitarios.GetSession<List<AgenteTipos>>(Page, "ListaAgenteTipo", false);

                    if (objAgenteTipos == null)
                    {
                        return new List<AgenteTipos>();
                    }

                    return objAgenteTipos;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set { Utils.Classes.Utilitarios.AddSession(Page, "ListaAgenteTipo", value); }
        }

        private List<Agentes> ListaAgentes
        {
            get
            {
                try
                {
                    List<Agentes> objAgentes = Utils.Classes.Utilitarios.GetSession<List<Agentes>>(Page, "ListaAgentes", false);

                    if (objAgentes == null)
                    {
                        return new List<Agentes>();
                    }

                    return objAgentes;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set { Utils.Classes.Utilitarios.AddSession(Page, "ListaAgentes", value); }
        }

        /// <summary>
        /// Holds the eight values written by GuardaFiltros, or null when nothing was saved.
        /// RecuperaFiltros and Imprimir read it by position, so a change to the order must be made
        /// in all three places.
        /// </summary>
        public object[] Filtros
        {
            get
            {
                try
                {
                    return Utils.Classes.Utilitarios.GetSession<object[]>(Page, "Filtros", false);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                Utils.Classes.Utilitarios.AddSession(Page, "Filtros", value);
            }
        }

        /// <summary>
        /// Result rows of the last search, kept in session so postbacks and Imprimir reuse them
        /// without querying again.
        /// </summary>
        private List<CaixasTitulos> Dados
        {
            get
            {
                try
                {
                    var dados = (List<CaixasTitulos>)Page.Session["Dados_CaixasTitulos"];

                    if (dados == null)
                    {
                        return new List<CaixasTitulos>();
                    }

                    return dados;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set { Page.Session.Add("Dados_CaixasTitulos", value); }
        }
        #endregion

        #region Construtor

        public ConCaixaTitulo(
            ICaixaTituloService caixaTituloService,
            IAgenteTipoService agenteTipoService,
            IAgenteService agenteService)
        {
            _caixaTituloService = caixaTituloService;
            _agenteTipoService = agenteTipoService;
            _agenteService = agenteService;
        }
        #endregion

        #region Eventos

        /// <summary>
        /// The data sources of the grid and lookups are not kept between requests, so each postback
        /// sets them again from the session lists.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The access check runs only on the first request; postbacks skip it.
                Seguranca.ControlaAcesso(Page, (List<ItemAcesso>)SessionsRep.GetSession(Page, Sessoes.Direitos));

                CarregarAgenteTipo();
                CarregarAgente();
                CarregarSimNao(ddlPago);
                CarregarSimNao(ddlVencido);

                // Runs after the combos are bound, because it selects combo items with
                // FindByValue, which finds nothing in an empty combo.
                RecuperaFiltros();

                // The Carrega action searches again with the restored filters. Any other action
                // stores an empty list, so rows left in session by an earlier visit are not shown.
                if (Utilitarios.GetAcao() == AcoesPagina.Carrega)
                    Pesquisar();
                else
                {
                    Dados = new List<CaixasTitulos>();
                    Bind();
                }

                txtDataGerIni.Focus();
            }
            else
            {
                Bind();
                BindAgenteTipo();
                BindAgente();
            }
        }

        /// <summary>
        /// Runs after the event handlers, so it positions the grid on rows already rebound by
        /// Pesquisar. A value in the hidden field wins over the query string Id. For example, with
        /// ?Id=15 and an empty hidden field, PosicionaLinha receives "15".
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            string id = Request.QueryString["Id"];

            if (hfCaixa_Fcht_Tit_Id.Count > 0)
            {
                id = hfCaixa_Fcht_Tit_Id.Get(KeyField).ToString();
            }

            // With no id, the grid goes back to its first page and first row.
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
        /// Clearing the value makes Pesquisar fall back to its default bound for this field.
        /// </summary>
        protected void txtDataGerIni_ButtonClick(object source, DevExpress.Web.ButtonEditClickEventArgs e)
        {
            txtDataGerIni.Value = null;
        }

        protected void txtDataGerFin_ButtonClick(object source, DevExpress.Web.ButtonEditClickEventArgs e)
        {
            txtDataGerFin.Value = null;
        }

        protected void txtDataVenctoIni_ButtonClick(object source, DevExpress.Web.ButtonEditClickEventArgs e)
        {
            txtDataVenctoIni.Value = null;
        }

        protected void txtDataVenctoFin_ButtonClick(object source, DevExpress.Web.ButtonEditClickEventArgs e)
        {
            txtDataVenctoFin.Value = null;
        }

        protected void ddlPago_ButtonClick(object source, DevExpress.Web.ButtonEditClickEventArgs e)
        {
            ddlPago.SelectedItem = null;
        }

        protected void ddlVencido_ButtonClick(object source, DevExpress.Web.ButtonEditClickEventArgs e)
        {
            ddlVencido.SelectedItem = null;
        }

        protected void PageToolbar_ItemClick(object source, DevExpress.Web.MenuItemEventArgs e)
        {
            if (e.Item.Name == "Atualizar")
            {
                // Only the two start dates count here. If just an end date is filled, the alert is
                // shown and no search runs.
                if (txtDataGerIni.Value == null && txtDataVenctoIni.Value == null)
                {
                    Utilitarios.Alerta(PageToolbar, "Selecione pelo menos 1 periodo, de geração ou vencimento!");
                    return;
                }

                Pesquisar();
            }
            else if (e.Item.Name == "Imprimir")
            {
                // The search runs again so the report prints the rows of the filters its header
                // describes. The filters are saved first because Imprimir reads the agent ids from
                // Filtros, and so the page can restore them when it is loaded again after the report.
                Pesquisar();
                GuardaFiltros();
                Imprimir();
            }            
        }

        /// <summary>
        /// Both Value and Text are cleared because Pesquisar and GuardaFiltros read Text.
        /// </summary>
        protected void grdAgenteTipo_ButtonClick(object source, DevExpress.Web.ButtonEditClickEventArgs e)
        {
            grdAgenteTipo.Value = null;
            grdAgenteTipo.Text = string.Empty;
        }

        protected void grdAgente_ButtonClick(object source, DevExpress.Web.ButtonEditClickEventArgs e)
        {
            grdAgente.Value = null;
            grdAgente.Text = string.Empty;
        }
        #endregion

        #region Métodos

        private void CarregarAgenteTipo()
        {
            try
            {
                // ToList turns the result into a list before it is stored in session, so later
                // postbacks bind the stored list without calling the service.
                ListaAgenteTipo = this._agenteTipoService.Obter().ToList();
                BindAgenteTipo();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void BindAgenteTipo()
        {
            try
            {
                grdAgenteTipo.DataSource = ListaAgenteTipo;
                grdAgenteTipo.DataBind();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(grdAgenteTipo, Utilitarios.MensagemErro(ex));
            }
        }

        private void CarregarAgente()
        {
            try
            {
                ListaAgentes = this._agenteService.Obter().ToList();
                BindAgente();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void BindAgente()
        {
            try
            {
                grdAgente.DataSource = ListaAgentes;
                grdAgente.DataBind();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(grdAgente, Utilitarios.MensagemErro(ex));
            }
        }

        private void CarregarSimNao(DevExpress.Web.ASPxComboBox combo)
        {
            try
            {
                // Builds one item per SimNao member, with Id set to its numeric value and Nome set
                // to its description. Pesquisar and RecuperaFiltros convert Value back to int.
                combo.DataSource = Enum.GetValues(typeof(SimNao))
                                                .Cast<SimNao>()
                                                .Select(t => new { Id = (int)t, Nome = t.GetDescription() });

                combo.TextField = "Nome";
                combo.ValueField = "Id";
                combo.DataBind();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void Pesquisar()
        {
            try
            {
                // Empty fields get default bounds. The generation range runs from
                // DateTime.MinValue up to today at 23:59:59, and the due range runs from MinValue
                // to MaxValue. The AddHours/AddMinutes/AddSeconds calls with 00 add nothing. A
                // filled generation start with an empty end therefore searches through the end of
                // today. The Page_Load Carrega path reaches here without the toolbar's
                // at-least-one-period check.
                var DataGerIni = (txtDataGerIni.Value != null) ? Convert.ToDateTime(txtDataGerIni.Value) : DateTime.MinValue.AddHours(00).AddMinutes(00).AddSeconds(00);
                var DataGerFin = (txtDataGerFin.Value != null) ? Convert.ToDateTime(txtDataGerFin.Value) : DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59);
                var DataVencIni = (txtDataVenctoIni.Value != null) ? Convert.ToDateTime(txtDataVenctoIni.Value) : DateTime.MinValue.AddHours(00).AddMinutes(00).AddSeconds(00);
                var DataVencFin = (txtDataVenctoFin.Value != null) ? Convert.ToDateTime(txtDataVenctoFin.Value) : DateTime.MaxValue;
                // Empty text becomes null. Imprimir reads the same text as comma-separated ids.
                string agenteTipo = String.IsNullOrEmpty(grdAgenteTipo.Text) ? null : grdAgenteTipo.Text;
                string agente = String.IsNullOrEmpty(grdAgente.Text) ? null : grdAgente.Text;
                // Null when nothing is selected; otherwise the numeric SimNao value of the chosen
                // item.
                int? pago = (ddlPago.SelectedItem != null) ? Convert.ToInt32(ddlPago.SelectedItem.Value) : (int?)null;
                int? vencito = (ddlVencido.SelectedItem != null) ? Convert.ToInt32(ddlVencido.SelectedItem.Value) : (int?)null;

                // If Obter or ToList throws, the assignment does not happen, so Dados keeps the
                // previous rows and only the alert is shown.
                this.Dados = _caixaTituloService.Obter(DataGerIni, DataGerFin, DataVencIni, DataVencFin, agenteTipo, agente, pago, vencito).ToList();
                Bind();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(ex));
            }
        }
        /// <summary>
        /// Rebinds the grid from Dados and sets which toolbar items are visible.
        /// </summary>
        private void Bind()
        {
            try
            {
                // The key field is set before DataBind so that focus and positioning by id in
                // OnPreRender work against the bound rows.
                grdConsulta.KeyFieldName = KeyField;
                grdConsulta.DataSource = Dados;
                grdConsulta.DataBind();
                grdConsulta.ExpandAll();

                PageToolbar.Items.FindByName("Atualizar").Visible = PermiteVisualizar;
                // Imprimir is shown only when the permission check passes and there is at least
                // one row. An empty Dados hides it.
                PageToolbar.Items.FindByName("Imprimir").Visible = Seguranca.HabilitaBotaoAcaoEspecifica(BotoesAcaoEspecifica, "btnImprimir") && Dados.Any();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(ex));
            }
        }

        /// <summary>
        /// Dates and lookups are stored as their Text, and the combos as Value, which is null when
        /// nothing is selected. RecuperaFiltros relies on this, null for combos and strings for the
        /// rest.
        /// </summary>
        private void GuardaFiltros()
        {
            Filtros = new object[] { txtDataGerIni.Text, txtDataGerFin.Text,
                                     txtDataVenctoIni.Text, txtDataVenctoFin.Text,
                                     grdAgenteTipo.Text, grdAgente.Text,
                                     ddlPago.Value, ddlVencido.Value};
        }

        private void RecuperaFiltros()
        {
            if (Filtros != null)
            {

                // Empty text restores an empty date. Otherwise Convert.ToDateTime parses the
                // stored text with the current culture.
                txtDataGerIni.Value = string.IsNullOrEmpty(Filtros[0].ToString()) ? (DateTime?)null : Convert.ToDateTime(Filtros[0].ToString());
                txtDataGerFin.Value = string.IsNullOrEmpty(Filtros[1].ToString()) ? (DateTime?)null : Convert.ToDateTime(Filtros[1].ToString());
                txtDataVenctoIni.Value = string.IsNullOrEmpty(Filtros[2].ToString()) ? (DateTime?)null : Convert.ToDateTime(Filtros[2].ToString());
                txtDataVenctoFin.Value = string.IsNullOrEmpty(Filtros[3].ToString()) ? (DateTime?)null : Convert.ToDateTime(Filtros[3].ToString());
                grdAgenteTipo.Text = !string.IsNullOrEmpty(Filtros[4].ToString()) ? Filtros[4].ToString() : null;
                grdAgente.Text = !string.IsNullOrEmpty(Filtros[5].ToString()) ? Filtros[5].ToString() : null;
                // A stored combo value is matched against the items bound by CarregarSimNao. A
                // null value clears the selection.
                ddlPago.SelectedItem = Filtros[6] != null ? ddlPago.Items.FindByValue(Convert.ToInt32(Filtros[6])) : null;
                ddlVencido.SelectedItem = Filtros[7] != null ? ddlVencido.Items.FindByValue(Convert.ToInt32(Filtros[7])) : null;
            }
        }

        private void Imprimir()
        {
            try
            {
                // Dados here holds the rows Pesquisar has just loaded in the Imprimir branch.
                if (Dados.Count > 0)
                {
                    // The report class name and the rows go into session, because the redirect is
                    // the only thing passed to the viewer page.
                    Session.Add("XTRAREPORTS_CLASSE", "REL_CAIXA_TITULO");
                    Session.Add("XTRAREPORTS_DS", Dados);

                    string strAgenteTipo = string.Empty;
                    // Each comma-separated id is looked up in ListaAgenteTipo and the names are
                    // joined with ", ". For example, "3,7" gives the name of id 3, then ", ", then
                    // the name of id 7. An id with no match makes FindLast return null, and
                    // reading Nome then throws, which ends in the catch block's alert.
                    if (!string.IsNullOrEmpty(Filtros[4].ToString()))
                    {
                        var codigosAgentesTipo = Filtros[4].ToString().Split(',');
                        foreach (var codigoAgenteTipo in codigosAgentesTipo)
                        {
                            if (string.IsNullOrEmpty(strAgenteTipo))
                            {
                                strAgenteTipo = ListaAgenteTipo.FindLast(t => t.AgenteTipo_Id == Convert.ToInt32(codigoAgenteTipo)).Nome;
                            }
                            else
                            {
                                strAgenteTipo += ", " + ListaAgenteTipo.FindLast(t => t.AgenteTipo_Id == Convert.ToInt32(codigoAgenteTipo)).Nome;
                            }
                        }
                    }

                    string strAgente = string.Empty;
                    // Same joining as for agent types, but using ListaAgentes, Agente_Id and
                    // Pessoa.
                    if (!string.IsNullOrEmpty(Filtros[5].ToString()))
                    {
                        var codigosAgentes = Filtros[5].ToString().Split(',');
                        foreach (var codigoAgente in codigosAgentes)
                        {
                            if (string.IsNullOrEmpty(strAgente))
                            {
                                strAgente = ListaAgentes.FindLast(t => t.Agente_Id == Convert.ToInt32(codigoAgente)).Pessoa;
                            }
                            else
                            {
                                strAgente += ", " + ListaAgentes.FindLast(t => t.Agente_Id == Convert.ToInt32(codigoAgente)).Pessoa;
                            }
                        }
                    }

                    var sb = new StringBuilder();
                    // Repeats the default bounds of Pesquisar, so the header shows the range that
                    // was actually searched. It tests Text rather than Value. Generation dates
                    // carry the time and due dates show only the date.
                    sb.AppendLine("Período Geração: " + ((txtDataGerIni.Text != string.Empty) ? Convert.ToDateTime(txtDataGerIni.Value).ToString("dd/MM/yyyy HH:mm:ss") : DateTime.MinValue.AddHours(00).AddMinutes(00).AddSeconds(00).ToString("dd/MM/yyyy HH:mm:ss")) + " Até: " + ((txtDataGerFin.Text != string.Empty) ? Convert.ToDateTime(txtDataGerFin.Value).ToString("dd/MM/yyyy HH:mm:ss") : DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59).ToString("dd/MM/yyyy HH:mm:ss")) + "\n");
                    sb.AppendLine("Período Vencimento: " + ((txtDataVenctoIni.Text != string.Empty) ? Convert.ToDateTime(txtDataVenctoIni.Value).ToString("dd/MM/yyyy") : DateTime.MinValue.AddHours(00).AddMinutes(00).AddSeconds(00).ToString("dd/MM/yyyy")) + " Até: " + ((txtDataVenctoFin.Text != string.Empty) ? Convert.ToDateTime(txtDataVenctoFin.Value).ToString("dd/MM/yyyy") : DateTime.MaxValue.ToString("dd/MM/yyyy")) + "\n");
                    sb.AppendLine("Tipo(s) de Agente: " + (string.IsNullOrEmpty(strAgenteTipo) ? "Todos" : strAgenteTipo) + "\n");
                    sb.AppendLine("Agente(s): " + (string.IsNullOrEmpty(strAgente) ? "Todos" : strAgente) + "\n");
                    // No selection prints both states. SimNao.Nao prints the open label, and any
                    // other value prints the paid label. The vencido line below follows the same
                    // pattern.
                    sb.AppendLine("Status de Pagamento: " + (ddlPago.SelectedItem == null ? "Não Pago/Pago" : Convert.ToInt16(ddlPago.SelectedItem.Value) == (int)SimNao.Nao ? "Em Aberto" : "Pagos"));
                    sb.AppendLine("Status de Vencimento: " + (ddlVencido.SelectedItem == null ? "Em dia/Vencido" : Convert.ToInt16(ddlVencido.SelectedItem.Value) == (int)SimNao.Nao ? "Em dia" : "Vencidos"));
                    Session.Add("XTRAREPORTS_FILTRO", sb.ToString());

                    // Passes PaginaLocal as UrlOrigem with the Navigate action.
                    Response.Redirect(Utilitarios.Redirecionar(PaginaRelatorio, AcoesPagina.Navigate, "UrlOrigem", PaginaLocal));
                }
                else
                {
                    // With no rows, nothing is stored and no redirect happens; only the alert is
                    // shown.
                    Utilitarios.Alerta(PageToolbar, "Nenhum lançamento encontrado!");
                }
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(ex));
            }
        }
        #endregion
    }
}
