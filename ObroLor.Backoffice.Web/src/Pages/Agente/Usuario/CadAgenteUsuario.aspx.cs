/*
 * Drives a Web Forms page that creates, edits or displays one agent user record. On first load it
 * checks access rights and reads the page action. It then loads every agent into session and binds
 * the combo box. For edit or view, it finds the record by the query-string Id in the session list
 * Dados rather than asking the service again. Toolbar clicks reach Salvar, which checks rights,
 * CPF/CNPJ rules and uniqueness through the service, builds the entity with PreencherObjeto,
 * includes or alters it, updates Dados and redirects. Id lives in ViewState and the agent list in
 * session, so both survive postbacks.
 */
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Web.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Utils.Classes;

namespace ObroLor.Backoffice.Web.Pages.Agente.Usuario 
{
    public partial class CadAgenteUsuario : CadastroBase 
    {
        #region Propriedades
        /// <summary>
        /// Route of the listing page, used by Voltar and after a save that closes the form.
        /// </summary>
        public const string PaginaConsulta = "/UsuarioAgente";

        private readonly IAgenteService _agenteService;
        private readonly IAgenteUsuarioService _agenteUsuarioService;
        private readonly IUsuarioService _usuarioService;

        /// <summary>
        /// Key of the record being edited, kept in ViewState so it persists across postbacks of
        /// this page; it stays null while including.
        /// </summary>
        private decimal? Id
        {
            get { try { return (decimal?)ViewState["Id"]; } catch (Exception ex) { throw ex; } }
            set { ViewState["Id"] = value; }
        }
        /// <summary>
        /// When the session key is absent, a fresh empty list is returned without being stored, so
        /// changes made to that list do not persist.
        /// </summary>
        private List<ObroLor.Backoffice.Business.Entities.AgenteUsuarios> Dados 
        {
            get { try { return (List<ObroLor.Backoffice.Business.Entities.AgenteUsuarios>)this.Page.Session["Dados_AgenteUsuarios"] ?? new List<ObroLor.Backoffice.Business.Entities.AgenteUsuarios>(); } catch (Exception ex) { throw ex; } }
            set { this.Page.Session.Add("Dados_AgenteUsuarios", value); }
        }
        /// <summary>
        /// Filled by CarregarAgentes on first load and reused on postbacks by BindAgentes and by
        /// PreencherObjeto to resolve the agent name.
        /// </summary>
        private List<Agentes> Agente_lista { get { try { return Utilitarios.GetSession<List<Agentes>>(this.Page, "Agente_lista"); } catch (Exception ex) { throw ex; } } set { Utilitarios.AddSession<List<Agentes>>(this.Page, "Agente_lista", value); } }
        #endregion

        #region Constructor
        /// <summary>
        /// The three services are supplied through the constructor, so whatever creates the page
        /// must provide them.
        /// </summary>
        public CadAgenteUsuario(IAgenteService agenteService, IAgenteUsuarioService agenteUsuarioService, IUsuarioService usuarioService) 
        {
            _agenteService = agenteService;
            _agenteUsuarioService = agenteUsuarioService;
            _usuarioService = usuarioService;
        }
        #endregion

        #region Eventos
        protected void Page_Load(object sender, EventArgs e) 
        {
            // The form is prepared only on the first request; later postbacks rebind the combo box
            // from the session list so its items exist when the toolbar handler runs.
            if (!IsPostBack) 
            {
                // Access is checked against the rights list held in session.
                Seguranca.ControlaAcesso(this.Page, (List<ItemAcesso>)SessionsRep.GetSession(Page, Sessoes.Direitos));

                AcoesPagina acao = Utilitarios.GetAcao();

                switch (acao) 
                {
                    case AcoesPagina.Incluir:
                        this.PreparaInclusao();
                        break;
                    case AcoesPagina.Alterar:
                        this.PreparaAlteracao();
                        break;
                    case AcoesPagina.Visualizar:
                        this.PreparaVisualizacao();
                        break;
                    // Any other action leaves the form unprepared.
                    default:
                        break;
                }
            }
            else 
                BindAgentes();
        }
        #endregion

        #region Metodos
        /// <summary>
        /// SalvarNovo saves and reopens a blank inclusion form, SalvarVoltar saves and returns to
        /// the list, and Voltar returns without saving.
        /// </summary>
        protected void menuToolbar_ItemClick(object source, DevExpress.Web.MenuItemEventArgs e) 
        {
            switch (e.Item.Name) 
            {
                case "SalvarNovo":
                    this.Salvar(false);
                    break;
                case "SalvarVoltar":
                    this.Salvar(true);
                    break;
                case "Voltar":
                    Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Consultar));
                    break;
            }
        }
        /// <summary>
        /// CPFCNPJ is split by length: exactly 11 characters fills txtCPF, and more than 11 fills
        /// txtCNPJ (a 14-character value lands in txtCNPJ). A shorter value leaves both empty. A
        /// null record throws, and the exception is rethrown with the same message.
        /// </summary>
        private void PreencheCampos(ObroLor.Backoffice.Business.Entities.AgenteUsuarios inf) 
        {
            try 
            {
                this.ddlIdAgente.Value = (Convert.ToInt32(inf.Agente_Id));
                this.txtNome.Value = inf.Nome;
                this.txtEmail.Value = inf.Email;
                this.txtFoneCel.Value = inf.Celular;
                this.txtCPF.Value = (inf.CPFCNPJ.Length == 11 ? inf.CPFCNPJ : null);
                this.txtCNPJ.Value = (inf.CPFCNPJ.Length > 11 ? inf.CPFCNPJ : null);
                this.chAtivo.Checked = (inf.Ativo == 1);
            } catch (Exception ex) 
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Usuario_Id is Id, or 0 when including. The agent name comes from the last Agente_lista
        /// entry with the selected Agente_Id; if none matches, FindLast returns null and reading
        /// Pessoa throws. CPF wins when filled, otherwise CNPJ is used. Token and Senha are copied
        /// from the cached record with the same Id; without one, a new password from NovaSenha is
        /// hashed.
        /// </summary>
        private ObroLor.Backoffice.Business.Entities.AgenteUsuarios PreencherObjeto() 
        {
            var agenteUsuario = this.Dados.FirstOrDefault(t => t.Usuario_Id == (Id ?? 0));

            return new ObroLor.Backoffice.Business.Entities.AgenteUsuarios() 
            {
                Usuario_Id = Id ?? 0,
                Agente_Id = Convert.ToDecimal(ddlIdAgente.Value),
                Agente = Agente_lista.FindLast(t => t.Agente_Id == Convert.ToDecimal(ddlIdAgente.Value)).Pessoa,
                Nome = txtNome.Text,
                Email = txtEmail.Text,
                Celular = txtFoneCel.Text,
                CPFCNPJ = (String.IsNullOrEmpty(txtCPF.Text) ? txtCNPJ.Text : txtCPF.Text),
                Ativo = chAtivo.Checked == true ? 1 : 0,
                Token = (agenteUsuario != null) ? agenteUsuario.Token : "12345",
                Senha = (agenteUsuario != null) ? agenteUsuario.Senha : FormsAuthentication.HashPasswordForStoringInConfigFile(_usuarioService.NovaSenha(), "MD5")
            };
        }
        #region Preparação
        private void PreparaInclusao() 
        {
            try 
            {
                this.CarregarAgentes();

                Id = null;
                chAtivo.Checked = true;

                ddlIdAgente.Focus();
                // SalvarNovo needs the include right, while SalvarVoltar appears with either the
                // include or the alter right.
                this.menuToolbar.Items.FindByName("SalvarNovo").Visible = PermiteIncluir;
                this.menuToolbar.Items.FindByName("SalvarVoltar").Visible = PermiteAlterar || PermiteIncluir;
            } catch (Exception ex) 
            {
                // Failures are shown as a toolbar alert instead of propagating.
                this.menuToolbar.Alerta(ex.MensagemErro());
            }
        }
        private void PreparaAlteracao() 
        {
            try 
            {
                this.CarregarAgentes();

                // A missing Id leaves null, so Id.Value below throws; the catch turns that into an
                // alert.
                Id = !String.IsNullOrEmpty(Request.QueryString["Id"]) ? decimal.Parse(Request.QueryString["Id"]) : (decimal?)null;

                // The record is read from the session list, not fetched from the service.
                var consultaAgenteUsuario = Dados.FirstOrDefault(t => t.Usuario_Id == Id.Value);

                this.PreencheCampos(consultaAgenteUsuario);

                this.menuToolbar.Items.FindByName("SalvarNovo").Visible = PermiteIncluir;
                this.menuToolbar.Items.FindByName("SalvarVoltar").Visible = PermiteAlterar || PermiteIncluir;
            } catch (Exception ex) 
            {
                this.menuToolbar.Alerta(ex.MensagemErro());
            }
        }
        private void PreparaVisualizacao() 
        {
            try 
            {
                this.CarregarAgentes();

                Id = !String.IsNullOrEmpty(Request.QueryString["Id"]) ? decimal.Parse(Request.QueryString["Id"]) : (decimal?)null;

                var consultaAgenteUsuario = Dados.FirstOrDefault(t => t.Usuario_Id == Id.Value);

                this.PreencheCampos(consultaAgenteUsuario);

                // View mode makes every input read-only and hides both save buttons.
                ddlIdAgente.ReadOnly = true;
                txtNome.ReadOnly = true;
                txtCNPJ.ReadOnly = true;
                txtCPF.ReadOnly = true;
                txtEmail.ReadOnly = true;
                txtFoneCel.ReadOnly = true;
                chAtivo.ReadOnly = true;

                this.menuToolbar.Items.FindByName("SalvarNovo").Visible = false;
                this.menuToolbar.Items.FindByName("SalvarVoltar").Visible = false;
            } 
            catch (Exception ex) 
            {
                this.menuToolbar.Alerta(ex.MensagemErro());
            }
        }
        #endregion
        private void Salvar(bool fechar) 
        {
            // Rights are checked again against the action at save time, independent of the button
            // visibility set at load.
            if (Utilitarios.GetAcao() == AcoesPagina.Incluir && !PermiteIncluir) 
            {
                Utilitarios.Alerta(this.Page, "O usuário logado não pode incluir registros.");
                return;
            }
            if (Utilitarios.GetAcao() == AcoesPagina.Alterar && !PermiteAlterar) 
            {
                Utilitarios.Alerta(this.Page, "O usuário logado não pode alterar registros.");
                return;
            }
            // Exactly one of CPF or CNPJ must be filled. The checks run in order: presence, then
            // exclusivity, then format validation of the filled one.
            if (txtCNPJ.Value == null && txtCPF.Value == null) 
            {
                Utilitarios.Alerta(this.Page, "Informe o CPF ou CNPJ do usuário!");
                return;
            }

            if (txtCNPJ.Value != null && txtCPF.Value != null) 
            {
                Utilitarios.Alerta(this.Page, "Informe apenas o CPF ou apenas o CNPJ do usuário!");
                return;
            }

            if (txtCNPJ.Value != null && !Validacoes.ValidarCnpj(txtCNPJ.Value.ToString())) 
            {
                Utilitarios.Alerta(this.Page, "CNPJ digitado é Inválido!");
                txtCNPJ.Focus();
                return;
            }
            if (this.txtCPF.Value != null && !Validacoes.ValidarCPF(this.txtCPF.Value.ToString())) 
            {
                Utilitarios.Alerta(this.Page, "CPF digitado é Inválido!");
                this.txtCPF.Focus();
                return;
            }

            // A match that belongs to another Usuario_Id blocks the save, while a match on the
            // record being edited is allowed. When including, Id is null and compares as 0, so an
            // existing user 7 with the same document gives 7 != 0 and is blocked.
            var novoCpfCnpj = _agenteUsuarioService.ObterByCpfCnpj((txtCNPJ.Value != null) ? txtCNPJ.Value.ToString() : txtCPF.Value.ToString());

            if (novoCpfCnpj != null)
            {
                if (novoCpfCnpj.Usuario_Id != (Id ?? 0))
                {
                    Utilitarios.Alerta(this.Page, "Já existe um usuário cadastrado com o CPF/CNPJ informado!");
                    return;
                }
            }

            // The same ownership rule applies to the e-mail and then to the mobile number.
            var novoEmail = _agenteUsuarioService.ObterByEmail(txtEmail.Value.ToString());

            if (novoEmail != null) 
            {
                if (novoEmail.Usuario_Id != (Id ?? 0)) 
                {
                    Utilitarios.Alerta(this.Page, "Já existe um usuário cadastrado com o E-mail informado!");
                    this.txtEmail.Focus();
                    return;
                }
            }

            var novoCelular = _agenteUsuarioService.ObterByCelular(txtFoneCel.Value.ToString());

            if (novoCelular != null)
            {
                if (novoCelular.Usuario_Id != (Id ?? 0))
                {
                    Utilitarios.Alerta(this.Page, "Já existe um usuário cadastrado com o Celular informado!");
                    this.txtFoneCel.Focus();
                    return;
                }
            }

            try 
            {
                // PreencherObjeto runs inside the try, so failures while building the entity
                // surface as an alert.
                var entidade = this.PreencherObjeto();

                if (Utilitarios.GetAcao() == AcoesPagina.Incluir) 
                {
                    _agenteUsuarioService.Incluir(entidade);
                    Dados.Add(entidade);
                    // Id takes the entity's Usuario_Id after Incluir, and that value goes into the
                    // closing redirect.
                    Id = entidade.Usuario_Id;
                }
                else if (Utilitarios.GetAcao() == AcoesPagina.Alterar) 
                {
                    ObroLor.Backoffice.Business.Entities.AgenteUsuarios consultaAgenteUsuario = Dados.FirstOrDefault(t => t.Usuario_Id == Id.Value);

                    // Alterar is called only when one of these fields differs, and Token and Senha
                    // are not compared. With no change there is no service call and Dados is
                    // untouched, yet the redirect still happens.
                    if (consultaAgenteUsuario.Agente_Id != entidade.Agente_Id ||
                        consultaAgenteUsuario.Nome != entidade.Nome ||
                        consultaAgenteUsuario.CPFCNPJ != entidade.CPFCNPJ ||
                        consultaAgenteUsuario.Email != entidade.Email ||
                        consultaAgenteUsuario.Celular != entidade.Celular ||
                        consultaAgenteUsuario.Ativo != entidade.Ativo)
                    {
                        _agenteUsuarioService.Alterar(entidade);
                        // The cached entry is replaced so a later edit in the same session starts
                        // from the saved values.
                        Dados.Remove(consultaAgenteUsuario);
                        Dados.Add(entidade);
                    }
                }
            } catch (Exception ex) 
            {
                this.menuToolbar.Alerta(ex.MensagemErro());
                return;
            }

            if (fechar)
            {
                // The list page receives the saved Id through the redirect.
                Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Retornar, "Id", Id));
                return;
            }
            else 
            {
                // Redirects to this same path in Incluir mode, which opens a blank form.
                Response.Redirect(Utilitarios.Redirecionar(this.Page.Request.Path, AcoesPagina.Incluir));
                return;
            }
        }
        /// <summary>
        /// Fetches all agents from the service, stores them in session and binds them. All three
        /// preparation methods call it.
        /// </summary>
        private void CarregarAgentes() 
        {
            try 
            {
                Agente_lista = _agenteService.Obter().ToList();
                this.BindAgentes();
            } catch (Exception ex) 
            {
                throw new Exception(ex.Message);
            }
        }
        private void BindAgentes() 
        {
            try 
            {
                // The combo box shows Pessoa and holds Agente_Id as its value, which
                // PreencherObjeto converts to decimal.
                this.ddlIdAgente.DataSource = Agente_lista;
                this.ddlIdAgente.TextField = "Pessoa";
                this.ddlIdAgente.ValueField = "Agente_Id";
                this.ddlIdAgente.DataBind();
            } catch (Exception ex) 
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion
    }
}
