/*
 * Edits one agent's configuration in include, alter or view mode, chosen on first load from the
 * page action: commission percentage, credit limit, the Bol* minimum, maximum, fee and due day,
 * and three on/off flags. Alter and view look the record up in the session list under
 * "Dados_AgentesConfigs", which ConAgenteConfig fills in Pesquisar, so they depend on the list
 * page having loaded it first. The agent combo is filled from the agent service once, kept in
 * session and rebound on every postback. Saving checks permissions, duplicates and the alert/block
 * rule, calls the config service, updates the session list and redirects.
 */
using DevExpress.Web;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Web.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using Utils.Classes;

namespace ObroLor.Backoffice.Web.Pages.Agente.Config
{
    public class CadAgenteConfig : CadastroBase
    {
        /// <summary>
        /// Route of the list page; Voltar and Salvar with closing redirect here.
        /// </summary>
        public const string PaginaConsulta = "/ConfigAgente";
        private readonly IAgenteService _agenteService;
        private readonly IAgenteConfigService _agenteConfigService;

        protected ASPxMenu menuToolbar;
        protected ASPxFormLayout frmCadastro;
        protected ASPxComboBox ddlIdAgente;
        protected ASPxTextBox txtPercComissao;
        protected ASPxTextBox txtCreditoValLimite;
        protected ASPxTextBox txtBolValMin;
        protected ASPxTextBox txtBolValMax;
        protected ASPxTextBox txtBolVenctoDia;
        protected ASPxTextBox txtBolValTx;
        protected ASPxCheckBox chBolAlerta;
        protected ASPxCheckBox chBolBloq;
        protected ASPxCheckBox chPagBolCaixa;

        public CadAgenteConfig(IAgenteService agenteService, IAgenteConfigService agenteConfigService)
        {
            _agenteService = agenteService;
            _agenteConfigService = agenteConfigService;
        }

        /// <summary>
        /// Agente_Id of the config being edited, kept in view state across postbacks. It is used to
        /// find the cached original on save and to focus the row on the list page.
        /// </summary>
        private decimal? Id
        {
            get
            {
                try { return (decimal?)ViewState["Id"]; }
                catch (Exception e) { throw e; }
            }

            set { ViewState["Id"] = value; }
        }

        /// <summary>
        /// Same session entry that ConAgenteConfig fills and reads. When the session holds nothing,
        /// a new empty list is returned and is not put in the session.
        /// </summary>
        private List<AgentesConfigs> Dados
        {
            get
            {
                try
                {
                    var lista = (List<AgentesConfigs>)this.Page.Session["Dados_AgentesConfigs"];
                    if (lista == null) { return new List<AgentesConfigs>(); }
                    return lista;
                }
                catch (Exception e) { throw e; }
            }
            set { this.Page.Session.Add("Dados_AgentesConfigs", value); }
        }

        /// <summary>
        /// Lista de agente pra preenchimento do campo DropDowList
        /// </summary>
        private List<Agentes> Agente_lista
        {
            get
            {
                try { return Utilitarios.GetSession<List<Agentes>>(this, "Agente_lista", false); }
                catch (Exception e) { throw e; }
            }
            set { Utilitarios.AddSession(this, "Agente_lista", value); }
        }

        #region Eventos

        /// <summary>
        /// Access control and mode setup run only on the first request. Postbacks just rebind the
        /// agent combo from the session list, so it has its items again without calling the
        /// service.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                Seguranca.ControlaAcesso(this.Page, (List<ItemAcesso>)SessionsRep.GetSession(Page, Sessoes.Direitos));

                // Any action other than these three leaves the form as declared: no agents loaded
                // and the toolbar untouched.
                switch (Utilitarios.GetAcao())
                {
                    case AcoesPagina.Inclusao: PreparaInclusao(); break;
                    case AcoesPagina.Alteracao: PreparaAlteracao(); break;
                    case AcoesPagina.Visualizar: PreparaVisualizacao(); break;
                }
            }
            else { BindAgentes(); }
        }

        /// <summary>
        /// SalvarNovo saves and reopens a blank include form; SalvarVoltar saves and returns to the
        /// list with the saved agent focused.
        /// </summary>
        protected void menuToolbar_ItemClick(object source, MenuItemEventArgs e)
        {
            if (e.Item.Name == "SalvarNovo") { Salvar(false); return; }
            if (e.Item.Name == "SalvarVoltar") { Salvar(true); return; }
            if (e.Item.Name == "Voltar") { Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Default)); return; }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Copies a stored config into the controls. Each short flag shows as checked only when it
        /// equals 1, so any other value reads as unchecked. A null inf throws here, and the error
        /// is rethrown with only its message and reaches the caller's alert.
        /// </summary>
        private void PreencheCampos(AgentesConfigs inf)
        {
            try
            {
                ddlIdAgente.Value = Convert.ToInt32(inf.Agente_Id);
                txtPercComissao.Value = inf.PercComissao;
                txtCreditoValLimite.Value = inf.CreditoValLimite;
                txtBolValMin.Value = inf.BolValMin;
                txtBolValMax.Value = inf.BolValMax;
                txtBolValTx.Value = inf.BolValorTx;
                txtBolVenctoDia.Value = inf.BolVenctoDia;
                chBolAlerta.Checked = (inf.BolAlerta == 1) ? true : false;
                chBolBloq.Checked = (inf.BolBloq == 1) ? true : false;
                chPagBolCaixa.Checked = (inf.PagBolCaixa == 1) ? true : false;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Builds an entity from the form, the reverse of PreencheCampos. Convert turns a null
        /// control value into 0, and non-numeric text throws, which Salvar's catch shows as an
        /// alert. With alert checked and block unchecked, for example, the entity gets BolAlerta =
        /// 1, BolBloq = 0.
        /// </summary>
        private AgentesConfigs PreencherObjeto()
        {
            int BolAlerta = (chBolAlerta.Checked) ? 1 : 0,
                BolBloq = (chBolBloq.Checked) ? 1 : 0,
                PagBolCaixa = (chPagBolCaixa.Checked) ? 1 : 0;

            return new AgentesConfigs()
            {
                Agente_Id = Convert.ToDecimal(this.ddlIdAgente.Value),
                PercComissao = Convert.ToDecimal(this.txtPercComissao.Value),
                CreditoValLimite = Convert.ToDecimal(this.txtCreditoValLimite.Value),
                BolValMax = Convert.ToDecimal(this.txtBolValMax.Value),
                BolValMin = Convert.ToDecimal(this.txtBolValMin.Value),
                BolValorTx = Convert.ToDecimal(this.txtBolValTx.Value),
                BolVenctoDia = Convert.ToInt32(this.txtBolVenctoDia.Value),
                BolAlerta = (short)BolAlerta,
                BolBloq = (short)BolBloq,
                PagBolCaixa = (short)PagBolCaixa
            };
        }
        /// <summary>
        /// Include mode starts with alert on and block off, which already satisfies Salvar's rule
        /// that both may not be set. SalvarVoltar is shown when the user may include or alter.
        /// </summary>
        private void PreparaInclusao()
        {
            try
            {
                CarregarAgentes();
                chBolAlerta.Checked = true;
                chBolBloq.Checked = false;
                chPagBolCaixa.Checked = false;
                this.ddlIdAgente.Focus();
                menuToolbar.Items.FindByName("SalvarNovo").Visible = this.PermiteIncluir;
                menuToolbar.Items.FindByName("SalvarVoltar").Visible = this.PermiteAlterar || this.PermiteIncluir;
            }
            catch (Exception e) { Utilitarios.Alerta(this.menuToolbar, Utilitarios.MensagemErro(e)); }
        }

        /// <summary>
        /// Finds the config in the session list by the query-string Id. A missing Id makes Id.Value
        /// throw, and an unmatched Id makes PreencheCampos throw; either error ends in the alert
        /// below.
        /// </summary>
        private void PreparaAlteracao()
        {
            try
            {
                CarregarAgentes();
                // Kept in view state because Salvar runs on a later postback and needs the same
                // key to find the cached original.
                this.Id = !string.IsNullOrEmpty(Request.QueryString["Id"]) ? decimal.Parse(Request.QueryString["Id"]) : (decimal?)null;
                AgentesConfigs agente = Dados.FirstOrDefault(t => t.Agente_Id == this.Id.Value);
                PreencheCampos(agente);
                // The config stays with its agent: the combo is read-only in alteration.
                ddlIdAgente.ReadOnly = true;
                menuToolbar.Items.FindByName("SalvarNovo").Visible = this.PermiteIncluir;
                menuToolbar.Items.FindByName("SalvarVoltar").Visible = this.PermiteAlterar || this.PermiteIncluir;
            }
            catch (Exception e) { Utilitarios.Alerta(this.menuToolbar, Utilitarios.MensagemErro(e)); }
        }

        /// <summary>
        /// Same lookup as alteration, then every input is made read-only and both save buttons are
        /// hidden, so this mode offers no way to save from the toolbar.
        /// </summary>
        private void PreparaVisualizacao()
        {
            try
            {
                CarregarAgentes();
                this.Id = !string.IsNullOrEmpty(Request.QueryString["Id"]) ? decimal.Parse(Request.QueryString["Id"]) : (decimal?)null;
                AgentesConfigs agente = Dados.FirstOrDefault(t => t.Agente_Id == this.Id.Value);
                PreencheCampos(agente);
                ddlIdAgente.ReadOnly = true;
                txtPercComissao.ReadOnly = true;
                txtCreditoValLimite.ReadOnly = true;
                txtBolValMin.ReadOnly = true;
                txtBolValMax.ReadOnly = true;
                txtBolValTx.ReadOnly = true;
                txtBolVenctoDia.ReadOnly = true;
                chBolAlerta.ReadOnly = true;
                chBolBloq.ReadOnly = true;
                chPagBolCaixa.ReadOnly = true;
                menuToolbar.Items.FindByName("SalvarNovo").Visible = false;
                menuToolbar.Items.FindByName("SalvarVoltar").Visible = false;
            }
            catch (Exception e) { Utilitarios.Alerta(this.menuToolbar, Utilitarios.MensagemErro(e)); }
        }

        /// <summary>
        /// Checks run in this order: the right for the current action, a duplicate agent on
        /// include, then the alert/block rule. Any failure alerts and returns before anything is
        /// written.
        /// </summary>
        private void Salvar(bool fechar)
        {
            if (Utilitarios.GetAcao() == AcoesPagina.Inclusao && !PermiteIncluir) { Utilitarios.Alerta(this.Page, "O usuário logado não pode incluir registros."); return; }

            if (Utilitarios.GetAcao() == AcoesPagina.Alteracao && !PermiteAlterar) { Utilitarios.Alerta(this.Page, "O usuário logado não pode alterar registros."); return; }

            if (Utilitarios.GetAcao() == AcoesPagina.Inclusao)
            {
                // Any non-null result from the service means the agent already has a config; this
                // code allows only one config per agent.
                if (_agenteConfigService.Obter(Convert.ToInt32(this.ddlIdAgente.Value)) != null)
                {
                    Utilitarios.Alerta(this.Page, "Inclusão não permitida, a configuração para o agente selecionado já existe!");
                    this.ddlIdAgente.Focus();
                    return;
                }
            }

            // Alert and block exclude each other; having both off is allowed.
            if (chBolAlerta.Checked && chBolBloq.Checked)
            {
                Utilitarios.Alerta(this.Page, "A ação de alerta e bloqueio não podem ser selecionadas simultaneamente, selecione apenas uma ou nenhuma delas!");
                this.chBolAlerta.Focus();
                return;
            }


            try
            {
                AgentesConfigs item = PreencherObjeto();

                if (Utilitarios.GetAcao() == AcoesPagina.Inclusao)
                {
                    _agenteConfigService.Incluir(item);
                    // Keeps the session list in step so the list page can show the new row, and
                    // sets Id so the redirect can focus it.
                    Dados.Add(item);
                    Id = item.Agente_Id;
                }
                else if (Utilitarios.GetAcao() == AcoesPagina.Alteracao)
                {
                    // The original is found by the view-state Id rather than by the combo, which
                    // is read-only in this mode.
                    AgentesConfigs original = Dados.FirstOrDefault(t => t.Agente_Id == Id.Value);
                    // Every field except Agente_Id is compared. When nothing changed, no update is
                    // sent, but the redirect below still happens.
                    if (original.PercComissao != item.PercComissao || original.BolValMin != item.BolValMin ||
                        original.BolValMax != item.BolValMax || original.BolValorTx != item.BolValorTx || original.BolVenctoDia != item.BolVenctoDia
                        || original.BolAlerta != item.BolAlerta || original.BolBloq != item.BolBloq || original.CreditoValLimite != item.CreditoValLimite
                        || original.PagBolCaixa != item.PagBolCaixa)
                    {
                        _agenteConfigService.Alterar(item);
                        // The edited entity replaces the cached one by removing it and adding the
                        // new one, so the list holds the saved values.
                        Dados.Remove(original);
                        Dados.Add(item);
                    }
                }
            }
            catch (Exception e) { Utilitarios.Alerta(this.menuToolbar, Utilitarios.MensagemErro(e)); return; }

            // The Consulta action makes the list page reload from the service, and the Id value
            // makes it focus that row. Saving without closing opens this form again, blank, in
            // include mode.
            if (fechar) { Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Consulta, "Id", this.Id)); }
            else { Response.Redirect(Utilitarios.Redirecionar(Page.Request.Path, AcoesPagina.Inclusao)); }
        }

        /// <summary>
        /// Fetches all agents into the session, where postback rebinds read them, then binds the
        /// combo.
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
                // Items show the Pessoa property and carry Agente_Id as their value, which
                // PreencherObjeto and the duplicate check read.
                ddlIdAgente.DataSource = Agente_lista;
                ddlIdAgente.TextField = "Pessoa";
                ddlIdAgente.ValueField = "Agente_Id";
                ddlIdAgente.DataBind();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion
    }
}
