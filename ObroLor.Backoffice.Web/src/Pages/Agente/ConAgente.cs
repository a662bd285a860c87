/*
 * Drives the agent list page. It loads every agent from the service into the session list
 * "Dados_Agentes", which the form page also reads and updates, and binds the grid from that list
 * sorted by Agente_Id. The first request refetches only when it arrives with the Atualizar action;
 * otherwise the grid is bound from the cached list. Every postback rebinds before event handlers
 * run, so toolbar actions can read the focused row and either open the form with its Id or delete
 * it in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using DevExpress.Web;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Web.Classes;
using ObroLor.Backoffice.Web.Library.Dev;
using Utils.Classes;

namespace ObroLor.Backoffice.Web.Pages.Agente
{
    public class ConAgente : ConsultaBase
    {
        const string KeyField = "Agente_Id";
        const string PaginaForm = "/Agente/Form";

        private readonly IAgenteService _agenteService;

        protected ASPxMenu PageToolbar;
        protected ASPxGridView grdConsulta;
        
        private List<Agentes> Dados
        {
            get
            {
                try { return (List<Agentes>)Page.Session["Dados_Agentes"] ?? new List<Agentes>(); }
                catch (Exception){ throw; }
            }
            set { Page.Session.Add("Dados_Agentes", value); }
        }

        public ConAgente(IAgenteService agenteService)
        {
            _agenteService = agenteService;
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
            {
                // Rebinding on each postback gives the grid its data again, because the DataSource
                // is not kept between requests and GetRow needs it.
                Bind();
            }
            else
            {
                Seguranca.ControlaAcesso(Page, (List<ItemAcesso>)SessionsRep.GetSession(Page, Sessoes.Direitos));
                // Atualizar is what the form's save-and-return redirect sends, so the list is
                // refetched to include the saved change.
                if (Utilitarios.GetAcao() == AcoesPagina.Atualizar) Pesquisar(); else Bind();
                grdConsulta.Focus();
            }
        }
        /// <summary>
        /// Runs after rebinding and event handlers. With an Id in the query string the grid is
        /// positioned on that key; without one it goes to the first page and first row.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            var id = Request.QueryString["Id"];
            if (string.IsNullOrEmpty(id))
            {
                grdConsulta.PageIndex = 0;
                grdConsulta.FocusedRowIndex = 0;
                return;
            }
            GridViewDX.PosicionaLinha(grdConsulta, id);
        }
        
        protected void PageToolbar_ItemClick(object source, MenuItemEventArgs e)
        {
            if (e.Item.Name == "Incluir")
            {
                Response.Redirect(Utilitarios.Redirecionar(PaginaForm, AcoesPagina.Incluir));
            }
            else if (e.Item.Name == "Atualizar")
            {
                Pesquisar();
            }
            else
            {
                // GetRow returns null when the grid has no focused row, for example when it is
                // empty.
                var contexto = (Agentes)grdConsulta.GetRow(grdConsulta.FocusedRowIndex);
                if (contexto == null)
                {
                    Utilitarios.Alerta(PageToolbar, "Nenhum registro selecionado");
                    return;
                }
                switch (e.Item.Name)
                {
                    case "Alterar": Response.Redirect(Utilitarios.Redirecionar(PaginaForm, AcoesPagina.Alterar, "Id", contexto.Agente_Id)); break;
                    case "Visualizar": Response.Redirect(Utilitarios.Redirecionar(PaginaForm, AcoesPagina.Visualizar, "Id", contexto.Agente_Id)); break;
                    case "Excluir": Excluir(contexto); break;
                }
            }
        }

        void Pesquisar()
        {
            // Pesquisar
            try
            {
                Dados = _agenteService.Obter().ToList();
                Bind();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(ex));
            }
        }
        void Bind()
        {
            // Preencher Grid
            try
            {
                grdConsulta.KeyFieldName = KeyField;
                // Binds a sorted copy, so the order of the session list itself is unchanged.
                grdConsulta.DataSource = Dados.OrderBy(t => t.Agente_Id).ToList();
                grdConsulta.DataBind();
                grdConsulta.ExpandAll();
                
                // Habilita os botões de ações corretos
                PageToolbar.Items.FindByName("Incluir").Visible = PermiteIncluir;
                PageToolbar.Items.FindByName("Alterar").Visible = PermiteAlterar;
                PageToolbar.Items.FindByName("Visualizar").Visible = PermiteVisualizar;
                PageToolbar.Items.FindByName("Excluir").Visible = PermiteExcluir;
                // Refresh is shown when the user has any of the four permissions.
                PageToolbar.Items.FindByName("Atualizar").Visible = (PermiteIncluir || PermiteAlterar || PermiteVisualizar || PermiteExcluir);
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(ex));
            }
        }
        /// <summary>
        /// The permission is checked again here because hiding the button is the only other guard.
        /// The record is deleted through the service first and is then removed from the session
        /// list by reference before rebinding. If the service throws, the list stays as it was.
        /// </summary>
        void Excluir(Agentes selecionado)
        {
            if (!PermiteExcluir)
            {
                Utilitarios.Alerta(PageToolbar, "O usuário logado não pode excluir registros.");
                return;
            }
            try
            {
                _agenteService.Excluir(selecionado);
                Dados.Remove(selecionado);
                Bind();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(ex));
            }
        }
    }
}
