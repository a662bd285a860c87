/*
 * Lists agent types in a grid. The toolbar opens the /TipoAgente/Form page in include, alter or
 * view mode, or deletes the focused type in place. The types are fetched from the service only on
 * the Consulta action or on Atualizar, and are kept in session under "Dados_AgenteTipos". Every
 * other load and postback rebinds from that list ordered by AgenteTipo_Id, and pre-render focuses
 * the row given by the Id query value, or the first row when there is none.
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

namespace ObroLor.Backoffice.Web.Pages.Agente.Tipo
{
    public class ConAgenteTipo : ConsultaBase
    {
        /// <summary>
        /// Grid key; it is also the value passed as Id to the form page.
        /// </summary>
        private const string KeyField = "AgenteTipo_Id";
        private const string PaginaForm = "/TipoAgente/Form";
        private readonly IAgenteTipoService _agenteTipoService;

        protected ASPxMenu PageToolbar;
        protected ASPxGridView grdConsulta;

        public ConAgenteTipo(IAgenteTipoService agenteTipoService)
        {
            _agenteTipoService = agenteTipoService;
        }

        /// <summary>
        /// Cached type list. When the session has none, an empty list is returned and not stored.
        /// </summary>
        private List<AgenteTipos> Dados
        {
            get
            {
                try
                {
                    var lista = (List<AgenteTipos>)this.Page.Session["Dados_AgenteTipos"];
                    if (lista == null) { return new List<AgenteTipos>(); }
                    return lista;
                }
                catch (Exception e) { throw e; }
            }
            set { this.Page.Session.Add("Dados_AgenteTipos", value); }
        }

        #region Eventos

        /// <summary>
        /// Only the first request checks access and may query the service; postbacks rebind the
        /// cached list.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                Seguranca.ControlaAcesso(this.Page, (List<ItemAcesso>)SessionsRep.GetSession(Page, Sessoes.Direitos));
                if (Utilitarios.GetAcao() == AcoesPagina.Consulta) { Pesquisar(); }
                else { Bind(); }

                grdConsulta.Focus();
            }
            else { Bind(); }
        }
        /// <summary>
        /// Runs after the handlers on every render: with no Id it resets to the first page and row,
        /// otherwise it positions the grid on that type.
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
            // Include and refresh need no selection, so they are handled before the focused row is
            // read.
            if (e.Item.Name == "Incluir") { Response.Redirect(Utilitarios.Redirecionar(PaginaForm, AcoesPagina.Inclusao)); return; }
            if (e.Item.Name == "Atualizar") { Pesquisar(); return; }

            // An empty grid gives null here, which stops alter, view and delete with an alert.
            var selecionado = (AgenteTipos)grdConsulta.GetRow(grdConsulta.FocusedRowIndex);
            if (selecionado == null) { Utilitarios.Alerta(this.PageToolbar, "Nenhum registro selecionado"); return; }

            if (e.Item.Name == "Alterar") { Response.Redirect(Utilitarios.Redirecionar(PaginaForm, AcoesPagina.Alteracao, "Id", selecionado.AgenteTipo_Id)); return; }
            if (e.Item.Name == "Visualizar") { Response.Redirect(Utilitarios.Redirecionar(PaginaForm, AcoesPagina.Visualizar, "Id", selecionado.AgenteTipo_Id)); return; }
            if (e.Item.Name == "Excluir") { Excluir(selecionado); return; }
        }

        #endregion

        #region Métodos

        private void Pesquisar()
        {
            try
            {
                var lista = _agenteTipoService.Obter();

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
                // Bound each time to a fresh list sorted by AgenteTipo_Id.
                grdConsulta.DataSource = Dados.OrderBy(t => t.AgenteTipo_Id).ToList();
                grdConsulta.DataBind();
                grdConsulta.ExpandAll();

                PageToolbar.Items.FindByName("Incluir").Visible = this.PermiteIncluir;
                PageToolbar.Items.FindByName("Alterar").Visible = this.PermiteAlterar;
                PageToolbar.Items.FindByName("Visualizar").Visible = this.PermiteVisualizar;
                PageToolbar.Items.FindByName("Excluir").Visible = this.PermiteExcluir;
                // Atualizar appears when the user holds any of the four rights.
                PageToolbar.Items.FindByName("Atualizar").Visible = this.PermiteIncluir || PermiteAlterar || PermiteVisualizar || PermiteExcluir;
            }
            catch (Exception e) { Utilitarios.Alerta(this.PageToolbar, Utilitarios.MensagemErro(e)); }
        }

        /// <summary>
        /// Checks the delete right, then deletes through the service. The type leaves the session
        /// list and grid only if that call succeeds; otherwise its error is shown as an alert.
        /// </summary>
        private void Excluir(AgenteTipos selecionado)
        {
            if (!PermiteExcluir)
            {
                Utilitarios.Alerta(this.PageToolbar, "O usuário logado não pode excluir registros.");
                return;
            }
            try
            {
                _agenteTipoService.Excluir(selecionado);
                this.Dados.Remove(selecionado);
                Bind();
            }
            catch (Exception e) { Utilitarios.Alerta(this.PageToolbar, Utilitarios.MensagemErro(e)); }
        }

        #endregion
    }
}
