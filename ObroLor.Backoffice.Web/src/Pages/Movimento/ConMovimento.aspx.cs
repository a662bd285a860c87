/*
 * Code-behind for a page that lists one agent's current-account entries over a date range and
 * prints them as a report. On first load it fills the agent lookup from the agent service and
 * restores saved filters. It then either searches at once when the page action is Presquisa or
 * starts with an empty list. Search results and the agent list are kept in session, so each
 * postback rebinds both grids from there without calling the services again. Printing saves the
 * filters, places the report class, data and period caption in session and redirects to the report
 * page. A later first load restores those filters.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Data;
using System.Text;
using System.Net.Mail;
using ObroLor.Backoffice.Web.Library.Dev;
using ObroLor.Backoffice.Web.Classes;
using DevExpress.Web;
using Utils.Classes;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using System.Linq;

namespace ObroLor.Backoffice.Web.Pages.Movimento
{
    public class ConMovimento : ConsultaBase
    {
        #region Constantes
        /// <summary>
        /// Grid key column and the hidden-field entry read by OnPreRender. The query string is read
        /// under "Id" instead.
        /// </summary>
        private const string KeyField = "Mov_Id";
        private const string PaginaRelatorio = "/Relatorios/VisualizaRelatorio.aspx";
        private const string PaginaLocal = "/Movimento";
        #endregion

        #region Controles
        protected ASPxMenu PageToolbar;
        protected ASPxSplitter splitter;
        protected ASPxFormLayout frmFiltro;
        protected ASPxDateEdit txtDataIni;
        protected ASPxDateEdit txtDataFin;
        protected ASPxGridLookup grdAgente;
        protected ASPxGridView grdConsulta;
        protected ASPxHiddenField hfMov_Id;
        #endregion

        #region Serviços
        private readonly IMovimentoService _movimentoService;
        private readonly IAgenteService _agenteService;

        /// <summary>
        /// Construtor da classe
        /// </summary>
        public ConMovimento(IMovimentoService movimentoService, IAgenteService agenteService)
        {
            _movimentoService = movimentoService;
            _agenteService = agenteService;
        }
        #endregion

        #region Propriedades
        /// <summary>
        /// Agents loaded on first visit. When nothing is stored, the getter returns an empty list
        /// that is not saved to session.
        /// </summary>
        private List<Agentes> ListaAgentes
        {
            get
            {
                try
                {
                    List<Agentes> agentes = Utilitarios.GetSession<List<Agentes>>(this.Page, "ListaAgentes", false);

                    if (agentes == null)
                    {
                        return new List<Agentes>();
                    }
                    else
                    {
                        return agentes;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                Utilitarios.AddSession(this.Page, "ListaAgentes", value);
            }
        }

        /// <summary>
        /// Array of start text, end text and selected agent value, at indexes 0 to 2. It shares the
        /// "Filtros" session key with ConConciliacao's two-entry filter array.
        /// </summary>
        public object[] Filtros
        {
            get
            {
                try
                {
                    return Utilitarios.GetSession<object[]>(this.Page, "Filtros", false);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                Utilitarios.AddSession(this.Page, "Filtros", value);
            }
        }

        /// <summary>
        /// Entries from the last search, kept in session so postbacks and printing use them without
        /// querying again. When the session is empty, the getter returns an unsaved empty list, so
        /// assign through the setter.
        /// </summary>
        private List<AgenteContaCorrente> Dados
        {
            get
            {
                try
                {
                    List<AgenteContaCorrente> registros = (List<AgenteContaCorrente>)this.Page.Session["Dados_AgenteContaCorrente"];

                    if (registros == null)
                    {
                        return new List<AgenteContaCorrente>();
                    }
                    else
                    {
                        return registros;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                this.Page.Session.Add("Dados_AgenteContaCorrente", value);
            }
        }
        #endregion

        #region Inicialização
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                Seguranca.ControlaAcesso(this.Page, (List<ItemAcesso>)SessionsRep.GetSession(this.Page, Sessoes.Direitos));

                // Agents are loaded before the filters are restored, so the lookup already has its
                // rows when RecuperaFiltros sets the saved agent.
                CarregarAgente();

                RecuperaFiltros();

                // With the Presquisa action, the restored filters are searched right away.
                // Otherwise, results left in session from an earlier visit are cleared and an
                // empty grid is shown.
                if (Utilitarios.GetAcao() == AcoesPagina.Presquisa)
                {
                    Pesquisar();
                }
                else
                {
                    Dados = new List<AgenteContaCorrente>();
                    Bind();
                }

                txtDataIni.Focus();
            }
            else
            {
                // Both grids are rebound on every postback because each is given its data source
                // again on each request, from the session lists.
                Bind();
                BindAgente();
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // A value posted back in the hidden field replaces the query-string Id. With neither,
            // the grid returns to its first page and first row.
            string itemSelectionado = Request.QueryString["Id"];

            if (hfMov_Id.Count > 0)
            {
                itemSelectionado = hfMov_Id.Get(KeyField).ToString();
            }

            if (string.IsNullOrEmpty(itemSelectionado))
            {
                grdConsulta.PageIndex = 0;
                grdConsulta.FocusedRowIndex = 0;
            }
            else
            {
                GridViewDX.PosicionaLinha(grdConsulta, itemSelectionado);
            }
        }
        #endregion

        #region Eventos
        protected void txtDataIni_ButtonClick(object source, DevExpress.Web.ButtonEditClickEventArgs e)
        {
            txtDataIni.Value = null;
        }

        protected void txtDataFin_ButtonClick(object source, DevExpress.Web.ButtonEditClickEventArgs e)
        {
            txtDataFin.Value = null;
        }

        protected void PageToolbar_ItemClick(object source, DevExpress.Web.MenuItemEventArgs e)
        {
            // Atualizar runs the same search as a Presquisa first load, using the current editor
            // values.
            if (e.Item.Name == "Atualizar")
            {
                Pesquisar();
            }

            if (e.Item.Name == "Imprimir")
            {
                // Filters are saved first because Imprimir redirects away.
                GuardaFiltros();
                Imprimir();
            }            
        }

        /// <summary>
        /// Clears both the value and the shown text, so Pesquisar sees no agent selected.
        /// </summary>
        protected void grdAgente_ButtonClick(object source, DevExpress.Web.ButtonEditClickEventArgs e)
        {
            grdAgente.Value = null;
            grdAgente.Text = string.Empty;
        }
        #endregion

        #region Métodos

        #region Carregar Objeto
        /// <summary>
        /// Called only on first load. A failure is rethrown as a new Exception carrying only the
        /// original message, so it escapes to the page instead of becoming an alert.
        /// </summary>
        private void CarregarAgente()
        {
            try
            {
                ListaAgentes = _agenteService.Obter().ToList();
                BindAgente();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region Bind
        /// <summary>
        /// Errors here are shown as an alert attached to the agent lookup.
        /// </summary>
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
        #endregion

        /// <summary>
        /// Checks the start date first, then the agent. Each missing value alerts and moves focus
        /// to its own editor without calling the service.
        /// </summary>
        private void Pesquisar()
        {
            if (txtDataIni.Value != null)
            {
                if (grdAgente.Value != null)
                {
                    try
                    {
                        DateTime Inicio = Convert.ToDateTime(txtDataIni.Value);
                        // Without an end date, the range ends today at 23:59:59, that is midnight
                        // plus 23 hours, 59 minutes and 59 seconds.
                        DateTime Fim = txtDataFin.Value != null ? Convert.ToDateTime(txtDataFin.Value) : DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59);
                        // The lookup value is converted to int as the agent id. A value that
                        // cannot be converted throws inside the try and is shown as an alert.
                        int idAgente = Convert.ToInt32(grdAgente.Value);

                        // Entries are sorted by DataMov ascending before being stored, which sets
                        // the order in the grid and the report.
                        Dados = _movimentoService.ObterContaCorrente(Inicio, Fim, idAgente).OrderBy(t => t.DataMov).ToList();

                        Bind();
                    }
                    catch (Exception ex)
                    {
                        Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(ex));
                    }
                }
                else
                {
                    Utilitarios.Alerta(PageToolbar, "Selecione um agente para consultar!");
                    grdAgente.Focus();
                }                
            }
            else
            {
                Utilitarios.Alerta(PageToolbar, "Selecione uma data de inicio para consultar!");
                txtDataIni.Focus();
            }
        }

        #region Bind

        private void Bind()
        {
            try
            {
                grdConsulta.KeyFieldName = KeyField;
                grdConsulta.DataSource = Dados;
                grdConsulta.DataBind();
                grdConsulta.ExpandAll();

                PageToolbar.Items.FindByName("Atualizar").Visible = PermiteVisualizar;
                // Printing is offered only when the user holds the print action and the last
                // search returned at least one entry.
                PageToolbar.Items.FindByName("Imprimir").Visible = Seguranca.HabilitaBotaoAcaoEspecifica(BotoesAcaoEspecifica, "btnImprimir") && Dados.Any();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(ex));
            }
        }

        #endregion

        #region Filtros

        private void GuardaFiltros()
        {
            // The agent value is stored as is, and RecuperaFiltros gives it back as a string.
            Filtros = new object[] { txtDataIni.Text, txtDataFin.Text, grdAgente.Value };
        }

        private void RecuperaFiltros()
        {
            if (Filtros != null)
            {
                // Date texts are parsed back with Convert.ToDateTime, and an empty text restores
                // an empty editor.
                txtDataIni.Value = (string.IsNullOrEmpty(Filtros[0].ToString())) ? (DateTime?)null : Convert.ToDateTime(Filtros[0].ToString());
                txtDataFin.Value = (string.IsNullOrEmpty(Filtros[1].ToString())) ? (DateTime?)null : Convert.ToDateTime(Filtros[1].ToString());
                // A null or empty stored agent leaves the lookup with no selection.
                grdAgente.Value = (Filtros[2] != null && !string.IsNullOrEmpty(Filtros[2].ToString())) ? Filtros[2].ToString() : null;
            }
            else
            {
                // With nothing saved, only the start date is set, to today at midnight, and no
                // agent is chosen.
                txtDataIni.Date = DateTime.Today;
            }
        }

        #endregion

        #region Relatórios

        private void Imprimir()
        {
            try
            {
                if (Dados.Count > 0)
                {
                    // Carrega classe do relatorio na session
                    Session.Add("XTRAREPORTS_CLASSE", "REL_CONTA_CORRENTE");

                    // Carrega DataSource do relatorio na session
                    Session.Add("XTRAREPORTS_DS", Dados);

                    //Carrega os filtros do relatório
                    StringBuilder sb = new StringBuilder();

                    // Only the period goes into the caption, not the agent. The end falls back to
                    // today at 23:59:59, as in Pesquisar, and the text ends with the added "\n"
                    // plus AppendLine's own line break.
                    sb.AppendLine("Período: " + Convert.ToDateTime(txtDataIni.Value).ToString("dd/MM/yyyy HH:mm:ss") + " Até: " + (txtDataFin.Text != string.Empty ? Convert.ToDateTime(txtDataFin.Value).ToString("dd/MM/yyyy HH:mm:ss") : DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59).ToString("dd/MM/yyyy HH:mm:ss")) + "\n");
                    Session.Add("XTRAREPORTS_FILTRO", sb.ToString());

                    // The local page path is passed as the origin URL so the report page can lead
                    // back here.
                    Response.Redirect(Utilitarios.Redirecionar(PaginaRelatorio, AcoesPagina.Consulta, "UrlOrigem", PaginaLocal));
                }
                else
                {
                    // Reached when the last search returned no entries or no search has run since
                    // the first load.
                    Utilitarios.Alerta(PageToolbar, "Nenhum lançamento encontrado!");
                }
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(ex));
            }
        }

        #endregion

        #endregion
    }
}
