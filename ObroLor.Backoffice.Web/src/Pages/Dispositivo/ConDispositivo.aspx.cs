/*
 * Lists devices in a DevExpress grid and routes toolbar actions to the form page or to deletion.
 * The device list is cached in session. On first load, after access control runs, it is fetched
 * from the service only when the page action is Pesquisar; otherwise the cached list is rebound.
 * Every postback rebinds from the cache. Bind sorts rows by Descricao and shows toolbar items
 * according to the base class permissions, and OnPreRender then places the focused row.
 */
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Web.Classes;
using ObroLor.Backoffice.Web.Library.Dev;
using System;
using System.Collections.Generic;
using System.Linq;
using Utils.Classes;
using ASP = System.Web.UI.WebControls;


namespace ObroLor.Backoffice.Web.Pages.Dispositivo
{
    public partial class ConDispositivo : ConsultaBase
    {
        /// <summary>
        /// Grid key field; it is the same property whose value is passed as Id to the form page.
        /// </summary>
        const string KeyField = "Dispositivo_Id";
        const string PaginaForm = "/Dispositivo/Form";
        private readonly IDispositivoService _dispositivoService;

        /// <summary>
        /// Session cache of the last fetched devices; when empty, the getter returns a new list
        /// without storing it.
        /// </summary>
        private List<Dispositivos> Dados
        {
            get
            {
                try
                {
                    List<Dispositivos> lista = (List<Dispositivos>)Page.Session["Dados_Dispositivos"];
                    if (lista == null)
                    {
                        return new List<Dispositivos>();
                    }
                    return lista;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            set
            {
                Page.Session.Add("Dados_Dispositivos", value);
            }
        }
        public ConDispositivo(IDispositivoService dispositivoService)
        {
            _dispositivoService = dispositivoService;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                #region Controle de Acesso
                Seguranca.ControlaAcesso(Page, (List<ItemAcesso>)SessionsRep.GetSession(Page, Sessoes.Direitos));
                #endregion

                if (Utilitarios.GetAcao() == AcoesPagina.Pesquisar)
                {
                    Pesquisar();
                }
                else
                {
                    Bind();
                }

                grdConsulta.Focus();
            }
            else
            {
                Bind();
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // With an Id in the query string, the grid is positioned on that record; without one,
            // it resets to the first page and first row.
            string id = Request.QueryString["Id"];
            if (string.IsNullOrEmpty(id))
            {
                grdConsulta.PageIndex = 0;
                grdConsulta.FocusedRowIndex = 0;
            }
            else
            {
                GridViewDX.PosicionaLinha(this.grdConsulta, id);
            }
        }

        protected void PageToolbar_ItemClick(object source, DevExpress.Web.MenuItemEventArgs e)
        {
            if (e.Item.Name == "Incluir")
            {
                Response.Redirect(Utilitarios.Redirecionar(PaginaForm, AcoesPagina.Incluir, null));
                return;
            }

            if (e.Item.Name == "Atualizar")
            {
                Pesquisar();
                return;
            }

            // The remaining actions need a focused row; a null row, as with an empty grid, stops
            // here with an alert.
            Dispositivos selecionado = (Dispositivos)grdConsulta.GetRow(grdConsulta.FocusedRowIndex);

            if (selecionado == null)
            {
                Utilitarios.Alerta(PageToolbar, "Nenhum registro selecionado");
                return;
            }

            if (e.Item.Name == "Alterar")
            {
                Response.Redirect(Utilitarios.Redirecionar(PaginaForm, AcoesPagina.Alterar, "Id", selecionado.Dispositivo_Id));
                return;
            }

            if (e.Item.Name == "Visualizar")
            {
                Response.Redirect(Utilitarios.Redirecionar(PaginaForm, AcoesPagina.Visualizar, "Id", selecionado.Dispositivo_Id));
                return;
            }

            if (e.Item.Name == "Excluir")
            {
                Excluir(selecionado);
                return;
            }
        }

        private void Pesquisar()
        {
            try
            {
                // Replaces the whole cached list with the service result before binding.
                Dados = _dispositivoService.Obter().ToList();
                Bind();
            }
            catch (Exception e)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(e));
            }
        }

        private void Bind()
        {
            try
            {
                grdConsulta.KeyFieldName = KeyField;
                // Sorting builds a new list, so the session cache keeps the order in which the
                // service returned it.
                grdConsulta.DataSource = Dados.OrderBy(t => t.Descricao).ToList();
                grdConsulta.DataBind();
                grdConsulta.ExpandAll();
                PageToolbar.Items.FindByName("Incluir").Visible = PermiteIncluir;
                PageToolbar.Items.FindByName("Alterar").Visible = PermiteAlterar;
                PageToolbar.Items.FindByName("Visualizar").Visible = PermiteVisualizar;
                PageToolbar.Items.FindByName("Excluir").Visible = PermiteExcluir;
                // Refresh is shown when the user holds at least one of the four permissions.
                PageToolbar.Items.FindByName("Atualizar").Visible =
                    PermiteIncluir || PermiteAlterar || PermiteVisualizar || PermiteExcluir;
            }
            catch (Exception e)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(e));
            }
        }

        private void Excluir(Dispositivos selecionado)
        {
            // Hiding the toolbar item happens only in Bind, so the permission is checked again
            // here, and a false value stops before the service is called.
            if (!PermiteExcluir)
            {
                Utilitarios.Alerta(PageToolbar, "O usuário logado não pode excluir registros.");
                return;
            }
            try
            {
                _dispositivoService.Excluir(selecionado);
                // Removed from the cache only after the service call succeeds, so the grid rebinds
                // without a new fetch; if the service throws, the cache is left as it was.
                Dados.Remove(selecionado);
                Bind();
            }
            catch (Exception e)
            {
                Utilitarios.Alerta(PageToolbar, Utilitarios.MensagemErro(e));
            }
        }
    }
}
