/*
 * Web Forms page behind a transaction query screen: the user picks a date range and optional
 * filters, and Pesquisar asks ITransacaoService for the matching TransacoesCT rows, which the
 * grid, the toolbar and a details popup then work from. The result and the lists that feed the
 * lookups are kept in session; they are loaded on the first request, and Page_Load rebinds them
 * from session on every postback. The toolbar drives the rest. Refresh reruns the query, print
 * saves the filters and hands the rows plus a filter summary to the report page, the TEF item
 * fills the popup from one of four services chosen by channel and payment method, and the refund
 * item redirects to the refund page. OnPreRender runs late on each request and refocuses the grid
 * on the query-string id or on the row stored in the hidden field.
 */
using DevExpress.Web;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Business.Enums;
using ObroLor.Backoffice.Core.Extension;
using ObroLor.Backoffice.Web.Classes;
using ObroLor.Backoffice.Web.Library.Dev;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI;
using Utils.Classes;

namespace ObroLor.Backoffice.Web.Pages.Transacao
{
    /// <summary>
    /// PermiteVisualizar and BotoesAcaoEspecifica, used in Bind to toggle toolbar items, are
    /// inherited members, not declared here.
    /// </summary>
    public class ConTransacaoCT : ConsultaBase
    {
        /// <summary>
        /// Serves both as the grid's KeyFieldName and as the key under which the hidden field
        /// stores the selected row, so OnPreRender can read back what the TEF action wrote.
        /// </summary>
        private const string KeyField = "Transacao_Ct_Id";
        /// <summary>
        /// Report viewer that Imprimir redirects to after it fills the XTRAREPORTS_* session
        /// entries.
        /// </summary>
        private const string PaginaRelatorio = "/Relatorios/VisualizaRelatorio.aspx";
        /// <summary>
        /// This page's own path, sent to the report page as UrlOrigem.
        /// </summary>
        private const string PaginaLocal = "/TransacaoCT";
        /// <summary>
        /// Refund page; the redirect to it passes the row's Transacao_Id as Id, not the grid key
        /// Transacao_Ct_Id.
        /// </summary>
        private const string PaginaReembolso = "/ReembolsoTransacaoCT";
        #region [ Propriedades ] 

        protected ASPxMenu PageToolbar;

        protected ASPxSplitter splitter;

        protected ASPxFormLayout frmFiltro;
        protected ASPxDateEdit txtDataIni;
        protected ASPxDateEdit txtDataFin;
        protected ASPxGridLookup grdAgenteTipo;
        protected ASPxGridLookup grdAgente;
        protected ASPxGridLookup grdDispositivo;
        protected ASPxGridLookup grdMeioPag;
        protected ASPxComboBox ddlStatus;
        protected ASPxComboBox ddlCanal;
        protected ASPxComboBox ddlReembolso;

        protected ASPxGridView grdConsulta;

        /// <summary>
        /// Holds at most one entry, under KeyField, written by the TEF action; when present,
        /// OnPreRender uses it instead of the query string.
        /// </summary>
        protected ASPxHiddenField hfTransacao_Ct_Id;
        /// <summary>
        /// A single popup is reused for both TEF and PIX details; PopUpTef changes its header and
        /// fills the text boxes declared below.
        /// </summary>
        protected ASPxPopupControl popUpTEF;
        protected ASPxFormLayout ASPxFormLayoutTEF;
        protected ASPxTextBox txtTransacao_Tef_Id;
        protected ASPxTextBox txtAutorizacao;
        protected ASPxTextBox txtDataAutorizacao;
        protected ASPxTextBox txtIdTransacao;
        protected ASPxTextBox txtInstituicao;
        protected ASPxTextBox txtModPagamento;
        protected ASPxTextBox txtNsuHost;
        protected ASPxTextBox txtNumeroCartao;
        protected ASPxMenu menuTefToolbar;

        /// <summary>
        /// The four TEF and PIX services below are read only in PopUpTef, which picks one by
        /// channel and payment method.
        /// </summary>
        private readonly ITransacaoService _transacaoService;
        private readonly IAgenteTipoService _agenteTipoService;
        private readonly IAgenteService _agenteService;
        private readonly IDispositivoService _dispositivoService;
        private readonly ITransacaoTefService _transacaoTefService;
        private readonly ITransacaoPixService _transacaoPixService;
        private readonly ITransacaoAppPixService _transacaoAppPixService;
        private readonly ITransacaoAppTefService _transacaoAppTefService;

        /// <summary>
        /// Agent types kept in session both for the lookup and for turning ids back into names in
        /// Imprimir; the getter returns an empty list, never null, when nothing is stored.
        /// </summary>
        private List<AgenteTipos> ListaAgenteTipo
        {
            get
            {
                try
                {
                    var lista = Utilitarios.GetSession<List<AgenteTipos>>(this, "ListaAgenteTipo");

                    return lista ?? new List<AgenteTipos>();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                Utilitarios.AddSession(this, "ListaAgenteTipo", value);
            }
        }

        /// <summary>
        /// Agents in session; like the other lists it falls back to an empty list, so FindLast and
        /// DataBind can run without a null check.
        /// </summary>
        private List<Agentes> ListaAgentes
        {
            get
            {
                try
                {
                    var lista = Utilitarios.GetSession<List<Agentes>>(this, "ListaAgentes");

                    return lista ?? new List<Agentes>();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                Utilitarios.AddSession(this, "ListaAgentes", value);
            }
        }

        /// <summary>
        /// Devices in session, read by BindDispositivo on postbacks and by Imprimir for device
        /// names.
        /// </summary>
        private List<Dispositivos> ListaDispositivos
        {
            get
            {
                try
                {
                    var lista = Utilitarios.GetSession<List<Dispositivos>>(this, "ListaDispositivos");

                    return lista ?? new List<Dispositivos>();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                Utilitarios.AddSession(this, "ListaDispositivos", value);
            }
        }

        /// <summary>
        /// Payment methods built from the enum in CarregarMeioPag; Imprimir matches lookup ids
        /// against their Id.
        /// </summary>
        private List<MeioPagamentos> ListaMeioPag
        {
            get
            {
                try
                {
                    var lista = Utilitarios.GetSession<List<MeioPagamentos>>(this, "ListaMeioPag");

                    return lista ?? new List<MeioPagamentos>();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                Utilitarios.AddSession(this, "ListaMeioPag", value);
            }
        }

        /// <summary>
        /// Saved filter values in the fixed order set by GuardaFiltros; unlike the list properties
        /// it returns null when nothing was saved, which is how RecuperaFiltros decides to default
        /// the start date.
        /// </summary>
        public object[] Filtros
        {
            get
            {
                try
                {
                    return Utilitarios.GetSession<object[]>(this, "Filtros");
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                Utilitarios.AddSession(this, "Filtros", value);
            }
        }
        /// <summary>
        /// Current query result, stored directly in the page session under its own key. The getter
        /// returns an empty list instead of null, so Bind and Imprimir can call Any and Count.
        /// </summary>
        private List<TransacoesCT> Dados
        {
            get
            {
                try
                {
                    var lista = (List<TransacoesCT>)Page.Session["Dados_Transacoes"];

                    return lista ?? new List<TransacoesCT>();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                this.Page.Session.Add("Dados_Transacoes", value);
            }
        }
        #endregion
        /// <summary>
        /// Only keeps the injected services; lists and results are not set here because they live
        /// in session.
        /// </summary>
        public ConTransacaoCT(ITransacaoService transacaoService, IAgenteTipoService agenteTipoService, IAgenteService agenteService, IDispositivoService dispositivoService, ITransacaoTefService transacaoTefService, ITransacaoPixService transacaoPixService,
        ITransacaoAppPixService transacaoAppPixService, ITransacaoAppTefService transacaoAppTefService)
        {
            _transacaoService = transacaoService;
            _agenteTipoService = agenteTipoService;
            _agenteService = agenteService;
            _dispositivoService = dispositivoService;
            _transacaoTefService = transacaoTefService;
            _transacaoPixService = transacaoPixService;
            _transacaoAppPixService = transacaoAppPixService;
            _transacaoAppTefService = transacaoAppTefService;
        }

        #region [ Eventos ] 

        /// <summary>
        /// On the first request it checks access, loads the lookups into session, restores saved
        /// filters and then either searches or shows an empty grid. Later postbacks only rebind
        /// from session.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Access control runs with the user's rights from session before anything is
                // loaded.
                Seguranca.ControlaAcesso(Page, (List<ItemAcesso>)SessionsRep.GetSession(Page, Sessoes.Direitos));

                // Lookups and combos must be filled before RecuperaFiltros, because restoring the
                // status calls ddlStatus.Items.FindByValue.
                CarregarAgenteTipo();
                CarregarAgente();
                CarregarDispositivo();
                CarregarStatus(ddlStatus);
                CarregarMeioPag();
                CarregarCanais(ddlCanal);
                CarregarReembolso(ddlReembolso);

                RecuperaFiltros();
                // A search action in the request runs the query with the restored filters;
                // otherwise the grid starts empty, and Bind then hides the row-based toolbar
                // items.
                if (Utilitarios.GetAcao() == AcoesPagina.Pesquisar)
                {
                    Pesquisar();
                }
                else
                {
                    Dados = new List<TransacoesCT>();
                    Bind();
                }
                txtDataIni.Focus();
            }
            else
            {
                // Postbacks do not query again: the grid and lookups are rebound from their
                // session copies, so they hold data before the postback event handlers run.
                Bind();
                BindAgenteTipo();
                BindAgente();
                BindDispositivo();
                BindMeioPag();
            }
        }

        /// <summary>
        /// Runs after the request's event handlers, so it sees an id the TEF action wrote to the
        /// hidden field during the same postback.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            var id = Request.QueryString["Id"];

            // Once the TEF action has stored a row, that id replaces the query-string value.
            if (hfTransacao_Ct_Id.Count > 0)
            {
                id = hfTransacao_Ct_Id.Get(KeyField).ToString();
            }

            // With no id from either source, the grid goes back to its first page and first row.
            if (string.IsNullOrEmpty(id))
            {
                grdConsulta.PageIndex = 0;
                grdConsulta.FocusedRowIndex = 0;
                return;
            }

            // The grid and the chosen id are passed to GridViewDX.PosicionaLinha.
            GridViewDX.PosicionaLinha(grdConsulta, id);
        }
        #endregion

        #region [ Componentes ] 

        /// <summary>
        /// Each clear button empties its editor, and Pesquisar then treats the empty value as no
        /// filter.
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

        protected void ddlCanal_ButtonClick(object source, ButtonEditClickEventArgs e)
        {
            ddlCanal.SelectedItem = null;
        }

        protected void ddlReembolso_ButtonClick(object source, ButtonEditClickEventArgs e)
        {
            ddlReembolso.SelectedItem = null;
        }

        #endregion

        #region [ ToolBar ] 

        /// <summary>
        /// Dispatches by item name; the names must match the ones Bind passes to FindByName.
        /// </summary>
        protected void PageToolbar_ItemClick(object source, MenuItemEventArgs e)
        {
            if (e.Item.Name == "Atualizar")
            {
                Pesquisar();
            }
            else if (e.Item.Name == "Imprimir")
            {
                // Filters are saved first because Imprimir reads the agent type, agent, device and
                // payment method ids back from Filtros.
                GuardaFiltros();
                Imprimir();
            }
            else
            {
                // The remaining items act on the focused row; with no row, for example in an empty
                // grid, the alert stops them.
                var registro = (TransacoesCT)grdConsulta.GetRow(grdConsulta.FocusedRowIndex);

                if (registro == null)
                {
                    Utilitarios.Alerta(PageToolbar, "Nenhum registro selecionado");
                    return;
                }
                if (e.Item.Name == "Tef")
                {
                    // Stores the row key so that OnPreRender keeps focus on this row after the
                    // postback that shows the popup.
                    hfTransacao_Ct_Id.Clear();
                    hfTransacao_Ct_Id.Add(KeyField, registro.Transacao_Ct_Id);

                    // Rows paid with PIX_0 get the alert instead of the popup.
                    if (registro.MeioPagamento != MeioPagamento.PIX_0)
                    {
                        PopUpTef(registro);
                    }
                    else
                    {
                        Utilitarios.Alerta(PageToolbar, "O meio de pagamento da transação selecionada não possui dados de TEF ou PIX!");
                    }
                }
                else if (e.Item.Name == "Reembolsar")
                {
                    // A row whose Situacao equals Confirmada cannot be refunded; any other status
                    // continues to the refund page.
                    if (registro.Situacao == (short)TransacaoSituacao.Confirmada)
                    {
                        Utilitarios.Alerta(PageToolbar, "Não é possível reembolsar transações confirmadas!");
                        return;
                    }

                    Response.Redirect(Utilitarios.Redirecionar(PaginaReembolso, AcoesPagina.Cadastrar, "Id", registro.Transacao_Id));
                }
            }
        }
        #endregion

        /// <summary>
        /// Both Value and Text are cleared because Pesquisar and GuardaFiltros read the lookup's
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

        protected void grdDispositivo_ButtonClick(object source, ButtonEditClickEventArgs e)
        {
            grdDispositivo.Value = null;
            grdDispositivo.Text = string.Empty;
        }

        protected void grdMeioPag_ButtonClick(object source, ButtonEditClickEventArgs e)
        {
            grdMeioPag.Value = null;
            grdMeioPag.Text = string.Empty;
        }

        /// <summary>
        /// Any item on the popup's toolbar just closes it.
        /// </summary>
        protected void menuTefToolbar_ItemClick(object source, MenuItemEventArgs e)
        {
            popUpTEF.ShowOnPageLoad = false;
        }

        #region [ Métodos - DispositivoS ] 

        /// <summary>
        /// Loads the devices into session and binds them on the first request. A failure is
        /// rethrown as a new exception that keeps only the message, so it propagates out of
        /// Page_Load.
        /// </summary>
        private void CarregarDispositivo()
        {
            try
            {
                ListaDispositivos = _dispositivoService.Obter().ToList();
                BindDispositivo();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Rebinds from the session list; errors here become an alert instead of being thrown.
        /// </summary>
        private void BindDispositivo()
        {
            try
            {
                grdDispositivo.DataSource = ListaDispositivos;
                grdDispositivo.DataBind();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(grdDispositivo, Utilitarios.MensagemErro(ex));
            }
        }
        #endregion

        #region [ Métodos - AgenteTipoS ] 

        /// <summary>
        /// Same load-then-bind pattern as the devices, for agent types.
        /// </summary>
        private void CarregarAgenteTipo()
        {
            try
            {
                ListaAgenteTipo = _agenteTipoService.Obter().ToList();
                BindAgenteTipo();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Rebinds agent types from session on each postback.
        /// </summary>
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
        #endregion

        #region [ Métodos - AgenteS ] 

        /// <summary>
        /// Same load-then-bind pattern, for agents.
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

        /// <summary>
        /// Rebinds agents from session on each postback.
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

        #region [ Métodos - Status ] 

        /// <summary>
        /// Lists every TransacaoSituacao value, with its integer as Id and its description as text.
        /// It then preselects the second item (index 1), which RecuperaFiltros may replace.
        /// </summary>
        private void CarregarStatus(ASPxComboBox combo)
        {
            try
            {
                combo.DataSource = (from TransacaoSituacao t in Enum.GetValues(typeof(TransacaoSituacao)) select new { Id = (int)t, Nome = t.GetDescription() });

                combo.TextField = "Nome";
                combo.ValueField = "Id";
                combo.DataBind();
                combo.SelectedIndex = 1;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region [ Métodos - MeioPag ] 

        /// <summary>
        /// Payment methods come from the MeioPagamento enum, not from a service. Each value becomes
        /// a MeioPagamentos whose Id is the enum's integer, which is what Imprimir matches the
        /// lookup ids against.
        /// </summary>
        private void CarregarMeioPag()
        {
            try
            {
                ListaMeioPag = new List<MeioPagamentos>();

                var meioPagList = (from MeioPagamento t in Enum.GetValues(typeof(MeioPagamento)) select new { Id = (int)t, Nome = t.GetDescription() });

                foreach (var item in meioPagList)
                {
                    ListaMeioPag.Add(new MeioPagamentos() { Id = item.Id, Descricao = item.Nome });
                }

                BindMeioPag();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        private void BindMeioPag()
        {
            try
            {
                grdMeioPag.DataSource = ListaMeioPag;
                grdMeioPag.DataBind();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(grdAgente, Utilitarios.MensagemErro(ex));
            }
        }
        #endregion

        #region [ Métodos - Canais] 

        /// <summary>
        /// The channel combo starts with no selection, which Pesquisar sends to the service as
        /// null.
        /// </summary>
        private void CarregarCanais(ASPxComboBox combo)
        {
            try
            {
                combo.DataSource = (from Canal t in Enum.GetValues(typeof(Canal)) select new { Id = (int)t, Nome = t.GetDescription() });

                combo.TextField = "Nome";
                combo.ValueField = "Id";
                combo.DataBind();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region [ Métodos - Reembolso] 

        /// <summary>
        /// Options come from SimNao; with no selection, no refund filter is applied.
        /// </summary>
        private void CarregarReembolso(ASPxComboBox combo)
        {
            try
            {
                combo.DataSource = (from SimNao t in Enum.GetValues(typeof(SimNao)) select new { Id = (int)t, Nome = t.GetDescription() });

                combo.TextField = "Nome";
                combo.ValueField = "Id";
                combo.DataBind();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region [ Métodos ] 

        /// <summary>
        /// Reads every filter, queries the service, replaces Dados and rebinds. Without a start
        /// date it only alerts and refocuses the start box, leaving Dados unchanged.
        /// </summary>
        private void Pesquisar()
        {
            if (txtDataIni.Value != null)
            {
                try
                {
                    var dataIni = Convert.ToDateTime(txtDataIni.Value);
                    // Without an end date the range ends at the last second of today:
                    // DateTime.Today at 00:00:00 plus 23h 59m 59s gives 23:59:59 of the same day.
                    var dataFin = txtDataFin.Value != null ? Convert.ToDateTime(txtDataFin.Value) : DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59);
                    // Lookup filters go to the service as their raw text, or null when empty;
                    // combo filters go as the selected integer, or null.
                    var agenteTipoS = string.IsNullOrEmpty(grdAgenteTipo.Text) ? null : grdAgenteTipo.Text;
                    var agenteS = string.IsNullOrEmpty(grdAgente.Text) ? null : grdAgente.Text;
                    var dispositivoS = string.IsNullOrEmpty(grdDispositivo.Text) ? null : grdDispositivo.Text;
                    var status = ddlStatus.SelectedItem != null ? Convert.ToInt32(ddlStatus.SelectedItem.Value) : (int?)null;
                    var meioPag = string.IsNullOrEmpty(grdMeioPag.Text) ? null : grdMeioPag.Text;
                    var canal = ddlCanal.SelectedItem != null ? Convert.ToInt32(ddlCanal.SelectedItem.Value) : (int?)null;
                    var reembolso = ddlReembolso.SelectedItem != null ? Convert.ToInt32(ddlReembolso.SelectedItem.Value) : (int?)null;

                    // Argument order matters: the channel comes before the text filters, and the
                    // seventh argument is always null here.
                    Dados = _transacaoService.Obter(dataIni, dataFin, canal, agenteTipoS, agenteS, dispositivoS, null, meioPag, status, reembolso).ToList();
                    Bind();
                }
                catch (Exception ex)
                {
                    Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(ex));
                }
            }
            else
            {
                Utilitarios.Alerta(PageToolbar, "Selecione uma data de inicio para consultar!");
                txtDataIni.Focus();
            }
        }

        /// <summary>
        /// Binds the grid to Dados and sets toolbar visibility; it is called after each query and
        /// on every postback.
        /// </summary>
        private void Bind()
        {
            try
            {
                grdConsulta.KeyFieldName = KeyField;
                grdConsulta.DataSource = Dados;
                grdConsulta.DataBind();
                // Opens every group row, so grouped results are shown expanded.
                grdConsulta.ExpandAll();

                // Refresh depends only on the view permission. Print, TEF and refund also need at
                // least one row, so an empty result hides them.
                PageToolbar.Items.FindByName("Atualizar").Visible = PermiteVisualizar;
                PageToolbar.Items.FindByName("Imprimir").Visible = Seguranca.HabilitaBotaoAcaoEspecifica(BotoesAcaoEspecifica, "btnImprimir") && Dados.Any();
                PageToolbar.Items.FindByName("Tef").Visible = Seguranca.HabilitaBotaoAcaoEspecifica(BotoesAcaoEspecifica, "btnVisualizarTef") && Dados.Any();
                PageToolbar.Items.FindByName("Reembolsar").Visible = Seguranca.HabilitaBotaoAcaoEspecifica(BotoesAcaoEspecifica, "btnReembolsar") && Dados.Any();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(ex));
            }
        }

        /// <summary>
        /// The positions are fixed: 0 start, 1 end, 2 agent types, 3 agents, 4 devices, 5 payment
        /// methods, 6 status value. RecuperaFiltros and Imprimir read by these positions, so all
        /// three must change together. Channel and refund are not saved.
        /// </summary>
        private void GuardaFiltros()
        {
            Filtros = new object[] { txtDataIni.Text, txtDataFin.Text, grdAgenteTipo.Text, grdAgente.Text, grdDispositivo.Text, grdMeioPag.Text, ddlStatus.Value };
        }

        /// <summary>
        /// Puts the filters saved at the last print back into the editors, so a later first load of
        /// this page shows them again.
        /// </summary>
        private void RecuperaFiltros()
        {
            if (Filtros != null)
            {
                // Dates are rebuilt from their saved text with Convert.ToDateTime; empty text
                // leaves the editor blank.
                txtDataIni.Value = string.IsNullOrEmpty(Filtros[0].ToString()) ? null : Convert.ToDateTime(Filtros[0].ToString());
                txtDataFin.Value = string.IsNullOrEmpty(Filtros[1].ToString()) ? null : Convert.ToDateTime(Filtros[1].ToString());
                grdAgenteTipo.Text = !string.IsNullOrEmpty(Filtros[2].ToString()) ? Filtros[2].ToString() : null;
                grdAgente.Text = !string.IsNullOrEmpty(Filtros[3].ToString()) ? Filtros[3].ToString() : null;
                grdDispositivo.Text = !string.IsNullOrEmpty(Filtros[4].ToString()) ? Filtros[4].ToString() : null;
                grdMeioPag.Text = !string.IsNullOrEmpty(Filtros[5].ToString()) ? Filtros[5].ToString() : null;
                // Status is saved as the combo's Value, which may be null; Convert.ToString turns
                // null into an empty string, which leaves no selection.
                ddlStatus.SelectedItem = !string.IsNullOrEmpty(Convert.ToString(Filtros[6])) ? ddlStatus.Items.FindByValue(Convert.ToInt32(Filtros[6])) : null;
            }
            else
            {
                // With no saved filters, the start date defaults to today so a search can run
                // immediately.
                txtDataIni.Date = DateTime.Today;
            }
        }

        /// <summary>
        /// Builds the report inputs from Dados and the saved filters, then leaves for the report
        /// page. GuardaFiltros must run first, and with no rows it only alerts.
        /// </summary>
        private void Imprimir()
        {
            try
            {
                if (Dados.Count > 0)
                {
                    // The report class name, the data and, further down, the filter text are
                    // handed to the report page through these session keys.
                    Session.Add("XTRAREPORTS_CLASSE", "REL_TRANSACAO_CT");
                    Session.Add("XTRAREPORTS_DS", Dados);

                    var nomesAgenteTipo = string.Empty;

                    // The lookup text is read as comma-separated ids. For example, "3,7" yields
                    // the names of types 3 and 7 joined with ", ". An id with no match makes
                    // FindLast return null, and reading its name then throws into the outer catch,
                    // which shows the message as an alert.
                    if (!string.IsNullOrEmpty(Filtros[2].ToString()))
                    {
                        var codigoAgenteTipoS = Filtros[2].ToString().Split(',');

                        foreach (var codigoAgenteTipo in codigoAgenteTipoS)
                        {
                            if (string.IsNullOrEmpty(nomesAgenteTipo))
                            {
                                nomesAgenteTipo = ListaAgenteTipo.FindLast(t => t.AgenteTipo_Id == Convert.ToInt32(codigoAgenteTipo)).Nome;
                            }
                            else
                            {
                                nomesAgenteTipo = nomesAgenteTipo + ", " + ListaAgenteTipo.FindLast(t => t.AgenteTipo_Id == Convert.ToInt32(codigoAgenteTipo)).Nome;
                            }
                        }
                    }

                    // Same id-to-name join for agents, using Pessoa as the name.
                    var nomesAgente = string.Empty;
                    if (!string.IsNullOrEmpty(Filtros[3].ToString()))
                    {
                        var codigoAgenteS = Filtros[3].ToString().Split(',');

                        foreach (var codigoAgente in codigoAgenteS)
                        {
                            if (string.IsNullOrEmpty(nomesAgente))
                            {
                                nomesAgente = ListaAgentes.FindLast(t => t.Agente_Id == Convert.ToInt32(codigoAgente)).Pessoa;
                            }
                            else
                            {
                                nomesAgente = nomesAgente + ", " + ListaAgentes.FindLast(t => t.Agente_Id == Convert.ToInt32(codigoAgente)).Pessoa;
                            }
                        }
                    }

                    // Same join for devices, using Descricao.
                    var nomesDispositivo = string.Empty;
                    if (!string.IsNullOrEmpty(Filtros[4].ToString()))
                    {
                        var codigoDispositivoS = Filtros[4].ToString().Split(',');

                        foreach (var codigoDispositivo in codigoDispositivoS)
                        {
                            if (string.IsNullOrEmpty(nomesDispositivo))
                            {
                                nomesDispositivo = ListaDispositivos.FindLast(t => t.Dispositivo_Id == Convert.ToInt32(codigoDispositivo)).Descricao;
                            }
                            else
                            {
                                nomesDispositivo = nomesDispositivo + ", " + ListaDispositivos.FindLast(t => t.Dispositivo_Id == Convert.ToInt32(codigoDispositivo)).Descricao;
                            }
                        }
                    }

                    // Same join for payment methods, against the list built from the enum.
                    var nomesMeioPag = string.Empty;
                    if (!string.IsNullOrEmpty(Filtros[5].ToString()))
                    {
                        var codigoMeioPagS = Filtros[5].ToString().Split(',');

                        foreach (var codigoMeioPag in codigoMeioPagS)
                        {
                            if (string.IsNullOrEmpty(nomesMeioPag))
                            {
                                nomesMeioPag = ListaMeioPag.FindLast(t => t.Id == Convert.ToInt32(codigoMeioPag)).Descricao;
                            }
                            else
                            {
                                nomesMeioPag = nomesMeioPag + ", " + ListaMeioPag.FindLast(t => t.Id == Convert.ToInt32(codigoMeioPag)).Descricao;
                            }
                        }
                    }
                    var filtros = new StringBuilder();
                    // When the end box is empty, the summary shows the same default Pesquisar
                    // uses, today at 23:59:59. Each line carries an explicit newline on top of the
                    // one AppendLine adds.
                    filtros.AppendLine("Período: " + Convert.ToDateTime(txtDataIni.Value).ToString("dd/MM/yyyy HH:mm:ss") + " Até: " + (txtDataFin.Text != string.Empty ? Convert.ToDateTime(txtDataFin.Value).ToString("dd/MM/yyyy HH:mm:ss") : DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59).ToString("dd/MM/yyyy HH:mm:ss")) + "\n");
                    filtros.AppendLine("Canais: " + (ddlCanal.SelectedItem == null ? "Todos" : ddlCanal.SelectedItem.Text) + "\n");
                    filtros.AppendLine("Tipo(s) de Agente: " + (string.IsNullOrEmpty(nomesAgenteTipo) ? "Todos" : nomesAgenteTipo) + "\n");
                    filtros.AppendLine("Agente(s): " + (string.IsNullOrEmpty(nomesAgente) ? "Todos" : nomesAgente) + "\n");
                    filtros.AppendLine("Dispositivo(s): " + (string.IsNullOrEmpty(nomesDispositivo) ? "Todos" : nomesDispositivo) + "\n");
                    filtros.AppendLine("Meio(s) de Pagamento: " + (string.IsNullOrEmpty(nomesMeioPag) ? "Todos" : nomesMeioPag) + "\n");
                    filtros.AppendLine("Status: " + (ddlStatus.SelectedItem == null ? "Todos" : ddlStatus.SelectedItem.Text) + "\n");
                    filtros.AppendLine("Reembolso: " + (ddlReembolso.SelectedItem == null ? "Todos" : ddlReembolso.SelectedItem.Text));
                    Session.Add("XTRAREPORTS_FILTRO", filtros.ToString());
                    Response.Redirect(Utilitarios.Redirecionar(PaginaRelatorio, AcoesPagina.Visualizar, "UrlOrigem", PaginaLocal));
                }
                else
                {
                    Utilitarios.Alerta(PageToolbar, "Nenhum lançamento encontrado!");
                }
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(ex));
            }
        }
        #endregion

        /// <summary>
        /// Picks the detail source from channel and payment method, fills the shared popup and
        /// opens it, or alerts when the service returns null.
        /// </summary>
        private void PopUpTef(TransacoesCT transacao)
        {
            try
            {
                // POS_1 transactions are read from the TEF or PIX services; every other channel
                // goes to the app services.
                if (transacao.Canal == Canal.POS_1)
                {
                    // On POS, Master and Visa TEF payments load the TEF record by Transacao_Id;
                    // any other payment method is looked up as PIX.
                    if (transacao.MeioPagamento == MeioPagamento.TEF_2_Master || transacao.MeioPagamento == MeioPagamento.TEF_1_Visa)
                    {
                        var tef = _transacaoTefService.Obter(transacao.Transacao_Id);

                        if (tef != null)
                        {
                            // Each branch fills all eight boxes and only then sets ShowOnPageLoad,
                            // so a missing record leaves the popup closed and an alert is shown
                            // instead.
                            popUpTEF.HeaderText = "Transação TEF";

                            txtTransacao_Tef_Id.Text = tef.Transacao_Tef_Id.ToString();
                            txtAutorizacao.Text = tef.Autorizacao.ToString();
                            txtDataAutorizacao.Text = tef.DataAutorizacao.ToString("dd/MM/yyyy HH:mm:ss");
                            txtIdTransacao.Text = tef.IdTransacao.ToString();
                            txtInstituicao.Text = tef.Instituicao.ToString();
                            txtModPagamento.Text = tef.ModPagamento.ToString();
                            txtNsuHost.Text = tef.NsuHost.ToString();
                            txtNumeroCartao.Text = tef.NumeroCartao.ToString();

                            popUpTEF.ShowOnPageLoad = true;
                        }
                        else
                        {
                            Utilitarios.Alerta(PageToolbar, "Dados TEF não encontrados para serem exibidos!");
                        }
                    }
                    else
                    {
                        var pix = _transacaoPixService.Obter(transacao.Transacao_Id);

                        if (pix != null)
                        {
                            popUpTEF.HeaderText = "Transação PIX";

                            // PIX has no card or authorization date, so the TEF boxes are reused.
                            // The PIX id goes in the id box, Integracao_ID in both the
                            // authorization and transaction id boxes, Tx_Id in the NSU box, and
                            // the fixed text PIX in the institution and mode boxes.
                            txtTransacao_Tef_Id.Text = pix.Atmtransacao_Pix_Id.ToString();
                            txtAutorizacao.Text = pix.Integracao_ID.ToString();
                            txtDataAutorizacao.Text = string.Empty;
                            txtIdTransacao.Text = pix.Integracao_ID.ToString();
                            txtInstituicao.Text = "PIX";
                            txtModPagamento.Text = "PIX";
                            txtNsuHost.Text = pix.Tx_Id;
                            txtNumeroCartao.Text = string.Empty;

                            popUpTEF.ShowOnPageLoad = true;
                        }
                        else
                        {
                            Utilitarios.Alerta(PageToolbar, "Dados PIX não encontrados para serem exibidos!");
                        }
                    }
                }
                else
                {
                    // Outside POS, only TEF_2_Master is read as app TEF; every other payment
                    // method goes to the app PIX service.
                    if (transacao.MeioPagamento == MeioPagamento.TEF_2_Master)
                    {
                        var tef = _transacaoAppTefService.Obter(transacao.Transacao_Id);

                        if (tef != null)
                        {
                            popUpTEF.HeaderText = "Transação TEF";

                            // The app TEF record shows its Transacao_Id in the id box.
                            txtTransacao_Tef_Id.Text = tef.Transacao_Id.ToString();
                            txtAutorizacao.Text = tef.Autorizacao.ToString();
                            txtDataAutorizacao.Text = tef.DataAutorizacao.ToString("dd/MM/yyyy HH:mm:ss");
                            txtIdTransacao.Text = tef.IdTransacao.ToString();
                            txtInstituicao.Text = tef.Instituicao.ToString();
                            txtModPagamento.Text = tef.ModPagamento.ToString();
                            txtNsuHost.Text = tef.NsuHost.ToString();
                            txtNumeroCartao.Text = tef.NumeroCartao.ToString();


                            popUpTEF.ShowOnPageLoad = true;
                        }
                        else
                        {
                            Utilitarios.Alerta(PageToolbar, "Dados TEF não encontrados para serem exibidos!");
                        }
                    }
                    else
                    {
                        var appPix = _transacaoAppPixService.Obter(transacao.Transacao_Id);

                        if (appPix != null)
                        {
                            popUpTEF.HeaderText = "Transação PIX";

                            // Same PIX layout as the POS branch, with Recarga_Pix_Id as the id.
                            txtTransacao_Tef_Id.Text = appPix.Recarga_Pix_Id.ToString();
                            txtAutorizacao.Text = appPix.Integracao_ID.ToString();
                            txtDataAutorizacao.Text = string.Empty;
                            txtIdTransacao.Text = appPix.Integracao_ID.ToString();
                            txtInstituicao.Text = "PIX";
                            txtModPagamento.Text = "PIX";
                            txtNsuHost.Text = appPix.Tx_Id;
                            txtNumeroCartao.Text = string.Empty;

                            popUpTEF.ShowOnPageLoad = true;
                        }
                        else
                        {
                            Utilitarios.Alerta(PageToolbar, "Dados PIX não encontrados para serem exibidos!");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Service or formatting errors end as an alert on the toolbar, and this call does
                // not open the popup.
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(ex));
            }
        }
    }
}
