/*
 * Lists agent configurations in a grid. The toolbar opens the form page in include, alter or view
 * mode, or deletes the focused row in place. The list is fetched from the config service only when
 * the page opens with the Consulta action or on Atualizar, and is kept in session under
 * "Dados_AgentesConfigs", the same key CadAgenteConfig reads to find records for editing. Every
 * other load and every postback rebinds the grid from that session list, and pre-render focuses
 * the row named by the Id query value.
 */
using DevExpress.Web;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Web.Classes;
using ObroLor.Backoffice.Web.Library.Dev;
using System;
using System.Collections.Generic;
using System.Linq;
using Utils.Classes;

namespace ObroLor.Backoffice.Web.Pages.Agente.Config
{
    public class ConAgenteConfig : ConsultaBase
    {
        /// <summary>
        /// Grid key; the form page receives this same property as its Id query value.
        /// </summary>
        private const string KeyField = "Agente_Id";
        private const string PaginaForm = "/ConfigAgente/Form";
        private readonly IAgenteConfigService _agenteConfigService;

        protected ASPxMenu PageToolbar;
        protected ASPxGridView grdConsulta;

        public ConAgenteConfig(IAgenteConfigService agenteConfigService)
        {
            _agenteConfigService = agenteConfigService;
        }


        /// <summary>
        /// When the session entry is absent, an empty list is returned and not stored.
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

        #region Eventos

        /// <summary>
        /// Postbacks rebind from the session without calling the service, so the grid shows the
        /// cached list until Atualizar or another request with the Consulta action.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                Seguranca.ControlaAcesso(this.Page, (List<ItemAcesso>)SessionsRep.GetSession(Page, Sessoes.Direitos));

                if (Utilitarios.GetAcao() == AcoesPagina.Consulta)
                { Pesquisar(); }
                else { Bind(); }

                grdConsulta.Focus();
            }
            else { Bind(); }
        }

        /// <summary>
        /// Runs after the event handlers on every render. Without an Id the grid goes back to its
        /// first page and row; with one it is positioned on that record, as after a save on the
        /// form.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            var Id = Request.QueryString["Id"];
            if (string.IsNullOrEmpty(Id))
            {
                this.grdConsulta.PageIndex = 0;
                this.grdConsulta.FocusedRowIndex = 0;
            }
            else { GridViewDX.PosicionaLinha(grdConsulta, Id); }
        }
        protected void PageToolbar_ItemClick(object source, MenuItemEventArgs e)
        {
            if (e.Item.Name == "Incluir")
            { Response.Redirect(Utilitarios.Redirecionar(PaginaForm, AcoesPagina.Inclusao)); return; }

            if (e.Item.Name == "Atualizar")
            { Pesquisar(); return; }

            // The remaining items act on the focused row; an empty grid yields null and an alert.
            var selecionado = (AgentesConfigs)grdConsulta.GetRow(grdConsulta.FocusedRowIndex);
            if (selecionado == null)
            { Utilitarios.Alerta(this.PageToolbar, "Nenhum registro selecionado"); return; }

            if (e.Item.Name == "Alterar")
            { Response.Redirect(Utilitarios.Redirecionar(PaginaForm, AcoesPagina.Alteracao, "Id", selecionado.Agente_Id)); return; }

            if (e.Item.Name == "Visualizar")
            { Response.Redirect(Utilitarios.Redirecionar(PaginaForm, AcoesPagina.Visualizar, "Id", selecionado.Agente_Id)); return; }

            if (e.Item.Name == "Excluir")
            { Excluir(selecionado); return; }
        }

        #endregion

        #region Métodos

        private void Pesquisar()
        {
            try
            {
                var lista = _agenteConfigService.Obter();

                Dados = lista.ToList();
                Bind();
            }
            catch (Exception e) { Utilitarios.Alerta(this.PageToolbar, Utilitarios.MensagemErro(e)); }
        }
        private void Bind()
        {
            try
            {
                grdConsulta.KeyFieldName = KeyField;
                // Bound each time to a fresh list sorted by Agente_Id.
                grdConsulta.DataSource = Dados.OrderBy(t => t.Agente_Id).ToList();
                grdConsulta.DataBind();
                grdConsulta.ExpandAll();

                PageToolbar.Items.FindByName("Incluir").Visible = this.PermiteIncluir;
                PageToolbar.Items.FindByName("Alterar").Visible = this.PermiteAlterar;
                PageToolbar.Items.FindByName("Visualizar").Visible = this.PermiteVisualizar;
                PageToolbar.Items.FindByName("Excluir").Visible = this.PermiteExcluir;
                // Atualizar appears when the user has any of the four rights.
                PageToolbar.Items.FindByName("Atualizar").Visible = this.PermiteIncluir || PermiteAlterar || PermiteVisualizar || PermiteExcluir;
            }
            catch (Exception e) { Utilitarios.Alerta(this.PageToolbar, Utilitarios.MensagemErro(e)); }
        }

        /// <summary>
        /// Deletes through the service first; the session list and the grid change only if that
        /// call does not throw.
        /// </summary>
        private void Excluir(AgentesConfigs selecionado)
        {
            if (!PermiteExcluir)
            {
                Utilitarios.Alerta(this.PageToolbar, "O usuário logado não pode excluir registros.");
                return;
            }
            try
            {
                _agenteConfigService.Excluir(selecionado);
                this.Dados.Remove(selecionado);
                Bind();
            }
            catch (Exception e) { Utilitarios.Alerta(this.PageToolbar, Utilitarios.MensagemErro(e)); }
        }

        #endregion
    }
}
