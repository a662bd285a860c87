/*
 * Drives the create, edit and view form for agent types. On the first request Page_Load picks one
 * of three preparation routines from the page action; each one fills or locks the name and status
 * controls and sets which toolbar buttons show. The record being edited is found in a session-held
 * list rather than reloaded, and its key survives postbacks in ViewState. Toolbar clicks call
 * Salvar, which checks permissions, builds an entity from the controls, sends it to the agent type
 * service and updates the cached list. It then redirects either back to the query page or to a
 * fresh inclusion form.
 */
using DevExpress.Web;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Web.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using Utils.Classes;

namespace ObroLor.Backoffice.Web.Pages.Agente.Tipo
{
    public class CadAgenteTipo : CadastroBase
    {
        private readonly IAgenteTipoService _agenteTipoService;

        protected ASPxMenu menuToolbar;
        protected ASPxFormLayout frmCadastro;
        protected ASPxTextBox txtNome;
        protected ASPxCheckBox chStatus;

        public CadAgenteTipo(IAgenteTipoService agenteTipoService)
        {
            _agenteTipoService = agenteTipoService;
        }

        public const string PaginaConsulta = "/TipoAgente";

        /// <summary>
        /// Kept in ViewState because it is set only on the first request, while Salvar reads it on
        /// a later postback to match and redirect the edited record.
        /// </summary>
        private decimal? Id
        {
            get { try { return (decimal?)ViewState["Id"]; } catch (Exception e) { throw e; } }
            set { ViewState["Id"] = value; }
        }

        /// <summary>
        /// Reads the list stored under Dados_AgenteTipos in session, so the form works from
        /// whatever list was cached there. With nothing stored, the getter returns a new empty
        /// list, so a lookup then finds no record.
        /// </summary>
        private List<AgenteTipos> Dados
        {
            get
            {
                try { return (List<AgenteTipos>)Page.Session["Dados_AgenteTipos"] ?? new List<AgenteTipos>(); }
                catch (Exception e) { throw e; }
            }
            set { Page.Session.Add("Dados_AgenteTipos", value); }
        }

        /// <summary>
        /// Setup runs only on the first request; postbacks keep the posted control state and go
        /// straight to the toolbar event. An action other than the three below leaves the form in
        /// its default, editable state.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                Seguranca.ControlaAcesso(Page, (List<ItemAcesso>)SessionsRep.GetSession(Page, Sessoes.Direitos));

                switch (Utilitarios.GetAcao())
                {
                    case AcoesPagina.Incluir:
                        PreparaInclusao();
                        break;
                    case AcoesPagina.Alterar:
                        PreparaAlteracao();
                        break;
                    case AcoesPagina.Visualizar:
                        PreparaVisualizacao();
                        break;
                }
            }
        }

        /// <summary>
        /// Save and new passes false so Salvar reopens an empty inclusion form; save and back
        /// passes true to return to the query page.
        /// </summary>
        protected void menuToolbar_ItemClick(object source, MenuItemEventArgs e)
        {
            if (e.Item.Name == "SalvarNovo")
            {
                Salvar(false);
            }
            else if (e.Item.Name == "SalvarVoltar")
            {
                Salvar(true);
            }
            else if (e.Item.Name == "Voltar")
            {
                Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Consultar, null));
            }
        }

        /// <summary>
        /// A Situacao of 1 ticks the status box and any other value clears it. A null record, as
        /// when no cached item matches Id, fails here and is rethrown with its message only, which
        /// reaches the caller's alert.
        /// </summary>
        private void PreencheCampos(AgenteTipos inf)
        {
            try
            {
                txtNome.Text = inf.Nome.ToString();
                chStatus.Checked = inf.Situacao == 1;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Inverse of PreencheCampos: ticked becomes 1 and unticked becomes 0. On inclusion Id is
        /// null, so the key is 0.
        /// </summary>
        private AgenteTipos PreencherObjeto()
        {
            return new AgenteTipos()
            {
                AgenteTipo_Id = Id.GetValueOrDefault(),
                Nome = txtNome.Text,
                Situacao = (short)(chStatus.Checked ? 1 : 0),
              
            };
        }

        private void PreparaInclusao()
        {
            try
            {
                // New records default to active.
                chStatus.Checked = true;

                txtNome.Focus();

                // Save and back is offered when the user may either include or alter.
                menuToolbar.Items.FindByName("SalvarNovo").Visible = PermiteIncluir;
                menuToolbar.Items.FindByName("SalvarVoltar").Visible = PermiteAlterar || PermiteIncluir;
            }
            catch (Exception e)
            {
                Utilitarios.Alerta(menuToolbar, Utilitarios.MensagemErro(e));
            }
        }

        private void PreparaAlteracao()
        {
            try
            {
                // An absent Id leaves the key null, and the lookup below then throws on Id.Value;
                // the catch turns that into an alert.
                Id = !string.IsNullOrEmpty(Request.QueryString["Id"]) ? decimal.Parse(Request.QueryString["Id"]) : (decimal?)null;

                AgenteTipos inf = Dados.FirstOrDefault(t => t.AgenteTipo_Id == Id.Value);

                PreencheCampos(inf);

                menuToolbar.Items.FindByName("SalvarNovo").Visible = PermiteIncluir;
                menuToolbar.Items.FindByName("SalvarVoltar").Visible = PermiteAlterar || PermiteIncluir;
            }
            catch (Exception e)
            {
                Utilitarios.Alerta(menuToolbar, Utilitarios.MensagemErro(e));
            }
        }

        private void PreparaVisualizacao()
        {
            try
            {
                Id = !string.IsNullOrEmpty(Request.QueryString["Id"]) ? decimal.Parse(Request.QueryString["Id"]) : (decimal?)null;
                AgenteTipos inf = Dados.FirstOrDefault(t => t.AgenteTipo_Id == Id.Value);
                PreencheCampos(inf);

                // View mode locks both fields and hides both save buttons, so Salvar cannot be
                // reached from this mode.
                txtNome.ReadOnly = true;
                chStatus.ReadOnly = true;

                menuToolbar.Items.FindByName("SalvarNovo").Visible = false;
                menuToolbar.Items.FindByName("SalvarVoltar").Visible = false;
            }
            catch (Exception e)
            {
                Utilitarios.Alerta(menuToolbar, Utilitarios.MensagemErro(e));
            }
        }

        private void Salvar(bool fechar)
        {
            // Permissions are checked against the current action before anything is built or sent,
            // so a denied save shows a message and stays on the page.
            if (Utilitarios.GetAcao() == AcoesPagina.Incluir && !PermiteIncluir)
            {
                Utilitarios.Alerta(Page, "O usuário logado não pode incluir registros.");
                return;
            }
            if (Utilitarios.GetAcao() == AcoesPagina.Alterar && !PermiteAlterar)
            {
                Utilitarios.Alerta(Page, "O usuário logado não pode alterar registros.");
                return;
            }

            try
            {
                AgenteTipos inf = PreencherObjeto();

                if (Utilitarios.GetAcao() == AcoesPagina.Incluir)
                {
                    _agenteTipoService.Incluir(inf);
                    Dados.Add(inf);
                    // The key is read back from the entity after Incluir, so the redirect carries
                    // whatever id the entity holds once the service returns.
                    Id = inf.AgenteTipo_Id;
                }
                else if (Utilitarios.GetAcao() == AcoesPagina.Alterar)
                {
                    AgenteTipos infAnt =
                        Dados.FirstOrDefault(t => t.AgenteTipo_Id == Id.Value);

                    // Nothing is sent when name and status are unchanged, and the save still
                    // redirects as normal. On a change, the cached entry is swapped for the new
                    // object.
                    if ((infAnt.Nome != inf.Nome) || (infAnt.Situacao != inf.Situacao))
                    {
                        _agenteTipoService.Alterar(inf);
                        Dados.Remove(infAnt);
                        Dados.Add(inf);
                    }
                }
            }
            catch (Exception e)
            {
                // On failure the alert is shown and the return skips the redirect, keeping the
                // user's input on the form.
                Utilitarios.Alerta(menuToolbar, Utilitarios.MensagemErro(e));
                return;
            }

            // For example, after editing record 7 with fechar true, the query page opens with Id
            // 7; with false, the same page reloads in inclusion mode.
            if (fechar)
                Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Consultar, "Id", Id));
            else
                Response.Redirect(Utilitarios.Redirecionar(Page.Request.Path, AcoesPagina.Incluir, null));
        }
    }
}
