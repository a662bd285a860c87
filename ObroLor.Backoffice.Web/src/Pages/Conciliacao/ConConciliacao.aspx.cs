/*
 * Code-behind for a page that fetches payments for a date range, shows them in a grid, sends them
 * for reconciliation and prints them as a report. A search stores its result list in session under
 * "Dados_Pagamentos". Bind, the reconcile action and Imprimir all read that same list, so
 * reconciling or printing acts on whatever the last search returned and does not query again.
 * Page_Load clears that list on first load and rebinds from it on every postback. The date filters
 * are saved to session before printing and restored on the next first load, and OnPreRender picks
 * the focused grid row after the event handlers have run.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Data;
using System.Net.Mail;
using ObroLor.Backoffice.Web.Library.Dev;
using ObroLor.Backoffice.Web.Classes;
using DevExpress.Web;
using Utils.Classes;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using System.Linq;

namespace ObroLor.Backoffice.Web.Pages.Conciliacao
{
    public class ConConciliacao : ConsultaBase
    {
        /// <summary>
        /// Name of the grid's key column, and also the query-string parameter and hidden-field
        /// entry that OnPreRender reads to choose the focused row.
        /// </summary>
        private const string KeyField = "Id";
        private const string PaginaRelatorio = "/Relatorios/VisualizaRelatorio.aspx";
        /// <summary>
        /// Passed as the origin URL when redirecting to the report page.
        /// </summary>
        private const string PaginaLocal = "/Conciliacao";

        private readonly IConciliacaoService _conciliacaoService;

        protected ASPxMenu PageToolbar;
        protected ASPxSplitter splitter;
        protected ASPxFormLayout frmFiltro;
        protected ASPxDateEdit txtDataIni;
        protected ASPxDateEdit txtDataFin;
        protected ASPxGridView grdConsulta;
        protected ASPxHiddenField hf_Id;

        public ConConciliacao(IConciliacaoService conciliacaoService)
        {
            _conciliacaoService = conciliacaoService;
        }

        #region Propriedades

        /// <summary>
        /// Array of the date editors' texts, start at index 0 and end at index 1. It shares the
        /// "Filtros" session key with ConMovimento's filter array, so whichever page saved last
        /// supplies what RecuperaFiltros reads here.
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
        /// Result of the last search, kept in session across postbacks. When nothing is stored, the
        /// getter returns a fresh empty list that is not put into session, so changes made to it
        /// are lost. Assign through the setter instead, which replaces any stored list.
        /// </summary>
        private List<Conciliacoes> Pagamentos
        {
            get
            {
                try
                {
                    List<Conciliacoes> pagamentos = (List<Conciliacoes>)this.Page.Session["Dados_Pagamentos"];

                    if (pagamentos == null)
                    {
                        return new List<Conciliacoes>();
                    }
                    else
                    {
                        return pagamentos;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                this.Page.Session.Add("Dados_Pagamentos", value);
            }
        }
        #endregion

        #region Inicialização
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                Seguranca.ControlaAcesso(this.Page, (List<ItemAcesso>)SessionsRep.GetSession(this.Page, Sessoes.Direitos));

                RecuperaFiltros();

                // Starts each first visit with no payments, so a list left in session by an
                // earlier visit is neither shown nor reconciled.
                Pagamentos = new List<Conciliacoes>();

                Bind();

                txtDataIni.Focus();
            }
            else
            {
                // Postbacks rebind from the session list because the grid is given its data source
                // again on each request.
                Bind();
            }
        }

        /// <summary>
        /// Runs after the event handlers, so a search that rebinds the grid is already in place
        /// when the row is focused.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            string itemSelectionado = Request.QueryString[KeyField];

            // A value posted back in the hidden field wins over the query string. With neither,
            // the grid goes back to its first page and first row.
            if (hf_Id.Count > 0)
            {
                itemSelectionado = hf_Id.Get(KeyField).ToString();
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

            if (e.Item.Name == "Pagamentos")
            {
                BuscarPagamentos();
            }

            // Reconciles the stored list from the last search, not a fresh query.
            if (e.Item.Name == "Conciliar")
            {
                ConciliarPagamentos(Pagamentos);
            }

            if (e.Item.Name == "Imprimir")
            {
                // Filters are saved first because Imprimir redirects away, and RecuperaFiltros
                // restores them when the page is next loaded without a postback.
                GuardaFiltros();
                Imprimir();
            }
        }

        #endregion

        #region Métodos

        private void BuscarPagamentos()
        {
            if (txtDataIni.Value != null)
            {
                try
                {
                    DateTime Inicial = Convert.ToDateTime(txtDataIni.Value);
                    // Without an end date, the range runs to today at 23:59:59: Today is midnight,
                    // plus 23 hours, 59 minutes and 59 seconds.
                    DateTime Final = txtDataFin.Value != null ? Convert.ToDateTime(txtDataFin.Value) : DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59);

                    // Results are sorted by DataHora ascending before being stored, which sets the
                    // order in both the grid and the report. Bind then shows the new list in this
                    // same request.
                    Pagamentos = _conciliacaoService.ObterPagamentosBigPag(Inicial, Final, false).OrderBy(t => t.DataHora).ToList();

                    Bind();
                }
                catch (Exception ex)
                {
                    Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(ex));
                }
            }
            else
            {
                Utilitarios.Alerta(PageToolbar, "Selecione uma data de inicio!");
                txtDataIni.Focus();
            }
        }

        /// <summary>
        /// Sends the whole list in one call. An empty list only alerts and moves focus to the start
        /// date, and any service exception is shown as an alert instead of propagating.
        /// </summary>
        private void ConciliarPagamentos(List<Conciliacoes> pagamentos)
        {
            if(pagamentos.Count > 0)
            {
                try
                {
                    _conciliacaoService.Concilar(pagamentos);

                    Utilitarios.Alerta(PageToolbar, "Conciliação realizada com sucesso!");
                }
                catch (Exception ex)
                {
                    Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(ex));
                }
            }
            else
            {
                Utilitarios.Alerta(PageToolbar, "Nenhum pagamento foi obtido para ser conciliado!");
                txtDataIni.Focus();
            }
        }

        #region Bind

        private void Bind()
        {
            try
            {
                // The key field is set before binding so that focusing a row by Id works.
                grdConsulta.KeyFieldName = KeyField;
                grdConsulta.DataSource = Pagamentos;
                grdConsulta.DataBind();
                grdConsulta.ExpandAll();

                PageToolbar.Items.FindByName("Pagamentos").Visible = PermiteVisualizar;
                // Printing is offered only when the user holds the print action and the last
                // search returned at least one payment.
                PageToolbar.Items.FindByName("Imprimir").Visible = Seguranca.HabilitaBotaoAcaoEspecifica(BotoesAcaoEspecifica, "btnImprimir") && Pagamentos.Any();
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
            Filtros = new object[] { txtDataIni.Text, txtDataFin.Text };
        }

        private void RecuperaFiltros()
        {
            if (Filtros != null)
            {
                // Stored values are the editors' Text, parsed back with Convert.ToDateTime. An
                // empty text restores an empty editor.
                txtDataIni.Value = (string.IsNullOrEmpty(Filtros[0].ToString())) ? (DateTime?)null : Convert.ToDateTime(Filtros[0].ToString());
                txtDataFin.Value = (string.IsNullOrEmpty(Filtros[1].ToString())) ? (DateTime?)null : Convert.ToDateTime(Filtros[1].ToString());
            }
            else
            {
                // With nothing saved, the start date defaults to today at midnight.
                txtDataIni.Date = DateTime.Today;
            }
        }

        #endregion

        #region Relatórios

        /// <summary>
        /// Hands the report page its class name, the payment list and a period caption through
        /// session, then redirects.
        /// </summary>
        private void Imprimir()
        {
            try
            {
                if (Pagamentos.Count > 0)
                {
                    Session.Add("XTRAREPORTS_CLASSE", "REL_CONCILIACAO");
                    Session.Add("XTRAREPORTS_DS", Pagamentos);
                    // The end in the caption falls back to today at 23:59:59, the same default
                    // that BuscarPagamentos uses.
                    Session.Add("XTRAREPORTS_FILTRO", "Período: " + Convert.ToDateTime(txtDataIni.Value).ToString("dd/MM/yyyy HH:mm:ss") + " Até: " + (txtDataFin.Text != string.Empty ? Convert.ToDateTime(txtDataFin.Value).ToString("dd/MM/yyyy HH:mm:ss") : DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59).ToString("dd/MM/yyyy HH:mm:ss")));

                    Response.Redirect(Utilitarios.Redirecionar(PaginaRelatorio, AcoesPagina.Consulta, "UrlOrigem", PaginaLocal));
                }
                else
                {
                    Utilitarios.Alerta(PageToolbar, "Nenhum pagamento encontrado!");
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
