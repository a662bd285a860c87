/*
 * Runs the create, edit and view form for one device record. On the first request, Page_Load
 * checks access and then prepares the form for the action that Utilitarios.GetAcao returns. Edit
 * and view find the record in a device list kept in session, not through the service. Salvar reads
 * the controls back through PreencherObjeto, rejects a serial already used by another device, and
 * calls the service before it updates the session list and redirects. The partner and user ids,
 * the autonomous user list and the device list live in session, and the edited Id lives in view
 * state.
 */
using DevExpress.Web;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Business.Enums;
using ObroLor.Backoffice.Core.Extension;
using ObroLor.Backoffice.Web.Classes;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Utils.Classes;
using BaseLogic = ObroLor.Backoffice.Business;

namespace ObroLor.Backoffice.Web.Pages.Dispositivo
{
    public partial class CadDispositivo : CadastroBase
    {
        #region Constantes
        /// <summary>
        /// Route of the device list page, which Voltar and Salvar(true) redirect to.
        /// </summary>
        public const string PaginaConsulta = "/Dispositivo";
        #endregion

        /// <summary>
        /// Injected through the page constructor. Used for the serial lookup, inserts and updates.
        /// </summary>
        private readonly IDispositivoService _dispositivoService;
        /// <summary>
        /// Supplies the autonomous user list. It is read only by CarregarUsuarioAut, so the service
        /// is queried only on the first load.
        /// </summary>
        private readonly IAgenteUsuarioService _agenteUsuarioService;


        #region Propriedades Privadas

        /// <summary>
        /// The edited Id lives in view state, so each open form keeps its own.
        /// </summary>
        private decimal? Id
        {
            get
            {
                try
                {
                    return (decimal?)ViewState["Id"];
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                ViewState["Id"] = value;
            }
        }

        /// <summary>
        /// Device list shared across requests under the session key Dados_Dispositivos. When the
        /// session holds nothing, the getter returns a new empty list that is not written back to
        /// session. Edit and view look up their record only in this list.
        /// </summary>
        private List<BaseLogic.Entities.Dispositivos> Dados
        {
            get
            {
                try
                {
                    List<BaseLogic.Entities.Dispositivos> lst = (List<BaseLogic.Entities.Dispositivos>)this.Page.Session["Dados_Dispositivos"];
                    return (lst == null ? new List<BaseLogic.Entities.Dispositivos>() : lst);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                this.Page.Session.Add("Dados_Dispositivos", value);
            }
        }

        /// <summary>
        /// Partner id copied from AppSettings in PreparaInclusao and PreparaAlteracao. It is kept
        /// in session so that PreencherObjeto can still read it on the save postback.
        /// </summary>
        private int IdParceiro_Bil
        {
            get
            {
                try
                {
                    return Utilitarios.GetSession<int>(this.Page, "IdParceiro_Bil", false);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                Utilitarios.AddSession(this.Page, "IdParceiro_Bil", value);
            }
        }

        /// <summary>
        /// User id from AppSettings, kept in session the same way as IdParceiro_Bil and stamped
        /// onto each saved device.
        /// </summary>
        private int IdUsuario_Bil
        {
            get
            {
                try
                {
                    return Utilitarios.GetSession<int>(this.Page, "IdUsuario_Bil", false);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                Utilitarios.AddSession(this.Page, "IdUsuario_Bil", value);
            }
        }

        /// <summary>
        /// Autonomous user list fetched once per form load. It is kept in session so that
        /// BindUsuarioAut can rebind the combo on postbacks without calling the service again.
        /// </summary>
        private List<AgenteUsuarios> Lista_AgenteUsuarioAut
        {
            get
            {
                try
                {
                    return Utilitarios.GetSession<List<AgenteUsuarios>>(this.Page, "Lista_AgenteUsuarioAut", false);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            set
            {
                Utilitarios.AddSession(this.Page, "Lista_AgenteUsuarioAut", value);
            }
        }
        #endregion

        /// <summary>
        /// The page receives its services through constructor injection rather than creating them
        /// itself.
        /// </summary>
        public CadDispositivo(IDispositivoService dispositivoService, IAgenteUsuarioService agenteUsuarioService)
        {
            _dispositivoService = dispositivoService;
            _agenteUsuarioService = agenteUsuarioService;
        }

        #region Eventos
        /// <summary>
        /// The form is prepared only on the first request. Any action other than Incluir, Alterar
        /// or Visualizar leaves the form unprepared.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                // Access rules are applied from the rights list in session before any data is
                // loaded.
                Seguranca.ControlaAcesso(this.Page, (List<ItemAcesso>)SessionsRep.GetSession(this.Page, Sessoes.Direitos));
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
            else
            {
                // On postbacks the autonomous user combo is rebound from the session copy, so its
                // items are there again for the selection and save handlers.
                BindUsuarioAut();
            }
        }
      
        /// <summary>
        /// SalvarNovo saves and reopens a blank include form. SalvarVoltar saves and returns to the
        /// list. Voltar leaves without saving.
        /// </summary>
        protected void menuToolbar_ItemClick(object source, DevExpress.Web.MenuItemEventArgs e)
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
                Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta));
            }
        }

        #endregion

        #region Métodos
        /// <summary>
        /// Copies a stored device into the controls. Integer flags are checked only when they equal
        /// 1, so 0 or any other value leaves the box unchecked.
        /// </summary>
        private void PreencheCampos(BaseLogic.Entities.Dispositivos inf)
        {
            try
            {
                // The type combo is bound with int values by CarregarTipoDispositivo, so the
                // stored type is converted to int to match.
                ddlTipoDispositivo.Value = Convert.ToInt32(inf.TipoDisp);
                txtDescricao.Value = inf.Descricao;
                txtSerial.Value = inf.Serial;
                chRecDin.Checked = inf.RecDin == 1;
                chRecDeb.Checked = inf.RecDeb == 1;
                chRecCred.Checked = inf.RecCred == 1;
                chRecPix.Checked = inf.RecPix == 1;
                chTelaSempreLigada.Checked = inf.TelaSempreLigada == 1;
                chImpReciboCliente.Checked = inf.ImpReciboCliente == 1;
                chSituacao.Checked = inf.Situacao == 1;
                // The decimal id is converted to int before the lookup. If no item matches,
                // FindByValue gives null and the combo is left with no selection.
                ddlAgenteUsuarioAut_Id.SelectedItem = inf.UsuarioAutonomo_Id != null ? ddlAgenteUsuarioAut_Id.Items.FindByValue(Convert.ToInt32(inf.UsuarioAutonomo_Id.Value)) : null;
                txtTempoSessao.Value = inf.Tempo_Sessao;
                // Bobina control counts as on whenever a size is stored. For example, a size of
                // 2200 checks the box and a size of 0 unchecks it.
                chControlarBobina.Checked = inf.TamanhoBobina > 0;
                txtTamanhoBobina.Value = inf.TamanhoBobina;
                txtPercentualAlertaBobina.Value = inf.PercentualAlertaBobina;
                txtSenhaTrocaBobina.Value = inf.SenhaTrocaBobina;
                txtSuporteCelular.Value = inf.SuporteCelular;
                txtSuporteEmail.Value = inf.SuporteEmail;
                chLogErro.Checked = inf.LogErro == 1;
                chLogDebug.Checked = inf.LogDebug == 1;
                chLogInformacao.Checked = inf.LogInformacao == 1;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Builds the entity to save from the controls. When Id is null, as on include,
        /// Dispositivo_Id becomes 0. Non-numeric session time or bobina text makes Convert.ToInt32
        /// throw, and Salvar catches that and shows an alert. Address, location, sangria limits and
        /// TEF integrator are fixed values that no control supplies. RecDin and RecDinCel are 1
        /// only when the cash box is checked and no autonomous user is selected. For example,
        /// checked with user 7 selected gives 0. The bobina size, percentage, password, support
        /// phone and support email are sent only when the bobina box is checked. Otherwise they are
        /// sent as 0 or an empty string.
        /// </summary>
        private BaseLogic.Entities.Dispositivos PreencherObjeto()
        {
            return new BaseLogic.Entities.Dispositivos
            {
                Dispositivo_Id = Id.GetValueOrDefault(),
                TipoDisp = Convert.ToInt32(ddlTipoDispositivo.Value),
                Descricao = txtDescricao.Value.ToString(),
                Serial = txtSerial.Value.ToString(),
                Situacao = chSituacao.Checked ? 1 : 0,
                RecDin = (chRecDin.Checked && ddlAgenteUsuarioAut_Id.Value == null ? 1 : 0),
                RecDinCel = (chRecDin.Checked && ddlAgenteUsuarioAut_Id.Value == null ? 1 : 0),
                RecDeb = (chRecDeb.Checked ? 1 : 0),
                RecPix = (chRecPix.Checked ? 1 : 0),
                RecDebCel = (chRecDeb.Checked ? 1 : 0),
                RecCred = (chRecCred.Checked ? 1 : 0),
                RecCredCel = (chRecCred.Checked ? 1 : 0),
                TelaSempreLigada = (chTelaSempreLigada.Checked ? 1 : 0),
                ImpReciboCliente = (chImpReciboCliente.Checked ? 1 : 0),
                UsuarioAutonomo_Id = (ddlAgenteUsuarioAut_Id.Value != null ? Convert.ToDecimal(ddlAgenteUsuarioAut_Id.Value) : (decimal?)null),
                UsuarioAutonomo_Nome = (ddlAgenteUsuarioAut_Id.Value != null ? ddlAgenteUsuarioAut_Id.Text : null),
                IdPais = 1,
                UF = "MT",
                IdMunicipio = 1,
                Municipio = " ",
                Logradouro = "LOGRADOURO",
                Numero = "NUMERO",
                Bairro = "BAIRRO",
                Complemento = "COMPLEMENTO",
                CEP = "00000000",
                LAT = 0,
                LNG = 0,
                IdParceiro_Bil = IdParceiro_Bil,
                IdUsuario_Bil = IdUsuario_Bil,
                ValMinSangria = 1,
                ValMaxSangria = 500,
                IntegradorTEF = (int)IntegradorTEF.Stone,
                Tempo_Sessao = Convert.ToInt32(txtTempoSessao.Text),
                TamanhoBobina = chControlarBobina.Checked ? Convert.ToInt32(txtTamanhoBobina.Text) : 0,
                PercentualAlertaBobina = chControlarBobina.Checked ? Convert.ToInt32(txtPercentualAlertaBobina.Text) : 0,
                SenhaTrocaBobina = chControlarBobina.Checked ? txtSenhaTrocaBobina.Text : String.Empty,
                SuporteCelular = chControlarBobina.Checked ? txtSuporteCelular.Text : String.Empty,
                SuporteEmail = chControlarBobina.Checked ? txtSuporteEmail.Text : String.Empty,
                LogErro = chLogErro.Checked ? 1 : 0,
                LogInformacao = chLogInformacao.Checked ? 1 : 0,
                LogDebug = chLogDebug.Checked ? 1 : 0
            };
        }

        /// <summary>
        /// Sets up a blank form. If either AppSettings key is missing, it alerts and returns, and
        /// the combos and defaults stay unloaded. A non-numeric key value throws in Convert.ToInt32
        /// and is reported by the catch.
        /// </summary>
        private void PreparaInclusao()
        {
            try
            {
                string idParceiroBil = ConfigurationManager.AppSettings["IdParceiro_Bil"];
                string idUsuarioBil = ConfigurationManager.AppSettings["IdUsuario_Bil"];
                if (string.IsNullOrEmpty(idParceiroBil) || string.IsNullOrEmpty(idUsuarioBil))
                {
                    Utilitarios.Alerta(this.txtDescricao, "Cadastro indisponível no momento ! Detalhes: Parâmetros [IdParceiro_Bil] e [IdUsuario_Bil] não definidos no WebConfig.");
                    return;
                }

                this.IdParceiro_Bil = Convert.ToInt32(idParceiroBil);
                this.IdUsuario_Bil = Convert.ToInt32(idUsuarioBil);

                // Both combos are loaded before any value is set, so later selections have items
                // to match.
                CarregarTipoDispositivo(ddlTipoDispositivo);
                CarregarUsuarioAut();

                chSituacao.Checked = true;
                chRecDin.Checked = true;
                chRecDeb.Checked = true;
                chRecCred.Checked = true;
                chRecPix.Checked = true;
                chTelaSempreLigada.Checked = false;
                chImpReciboCliente.Checked = false;
                chLogErro.Checked = false;
                chLogInformacao.Checked = false;
                chLogDebug.Checked = false;
                txtTempoSessao.Text = "5";
                ddlTipoDispositivo.Focus();
                chControlarBobina.Checked = false;
                // Turning bobina control off also sets the bobina boxes to 0 or empty.
                HabilitarControleBobina(false);
                // SalvarNovo requires include permission. SalvarVoltar appears when the user may
                // include or alter.
                menuToolbar.Items.FindByName("SalvarNovo").Visible = PermiteIncluir;
                menuToolbar.Items.FindByName("SalvarVoltar").Visible = (this.PermiteAlterar || this.PermiteIncluir);
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(this.menuToolbar, Utilitarios.MensagemErro(ex));
            }
        }

        /// <summary>
        /// Sets up the edit form. It checks and stores the AppSettings ids like PreparaInclusao,
        /// then loads the record from the session list.
        /// </summary>
        private void PreparaAlteracao()
        {
            try
            {
                string idParceiroBil = ConfigurationManager.AppSettings["IdParceiro_Bil"];
                string idUsuarioBil = ConfigurationManager.AppSettings["IdUsuario_Bil"];
                if (string.IsNullOrEmpty(idParceiroBil) || string.IsNullOrEmpty(idUsuarioBil))
                {
                    Utilitarios.Alerta(this.txtDescricao, "Cadastro indisponível no momento ! Detalhes: Parâmetros [IdParceiro_Bil] e [IdUsuario_Bil] não definidos no WebConfig.");
                    return;
                }

                this.IdParceiro_Bil = Convert.ToInt32(idParceiroBil);
                this.IdUsuario_Bil = Convert.ToInt32(idUsuarioBil);

                CarregarTipoDispositivo(ddlTipoDispositivo);
                CarregarUsuarioAut();

                // A missing Id leaves Id null. A non-numeric one makes decimal.Parse throw, which
                // the catch reports.
                Id = !string.IsNullOrEmpty(Request.QueryString["Id"]) ? decimal.Parse(Request.QueryString["Id"]) : (decimal?)null;

                // If the list has no matching device, inf is null, and the next line throws into
                // the catch. The form is then shown only partly filled.
                BaseLogic.Entities.Dispositivos inf = (Dados.FirstOrDefault(t => t.Dispositivo_Id == Id.Value));

                var habilitarControleBobina = inf.TamanhoBobina > 0;
                // HabilitarControleBobina overwrites the bobina boxes with defaults or zeros. It
                // must run before PreencheCampos so that the stored values are written over those
                // defaults.
                HabilitarControleBobina(habilitarControleBobina);

                PreencheCampos(inf);

                // Runs after PreencheCampos so that the loaded autonomous user decides whether the
                // cash box is locked.
                ControlaRecDin();

                menuToolbar.Items.FindByName("SalvarNovo").Visible = PermiteIncluir;
                menuToolbar.Items.FindByName("SalvarVoltar").Visible = (this.PermiteAlterar || this.PermiteIncluir);
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(this.menuToolbar, Utilitarios.MensagemErro(ex));
            }
        }

        /// <summary>
        /// Sets up a read-only view of a stored device. Unlike edit, it does not read AppSettings,
        /// does not set the session ids and does not apply the RecDin lock.
        /// </summary>
        private void PreparaVisualizacao()
        {
            try
            {
                CarregarTipoDispositivo(ddlTipoDispositivo);
                CarregarUsuarioAut();

                Id = !string.IsNullOrEmpty(Request.QueryString["Id"]) ? decimal.Parse(Request.QueryString["Id"]) : (decimal?)null;

                BaseLogic.Entities.Dispositivos inf = (Dados.FirstOrDefault(t => t.Dispositivo_Id == Id.Value));

                var habilitarControleBobina = inf.TamanhoBobina > 0;
                HabilitarControleBobina(habilitarControleBobina);

                PreencheCampos(inf);

                ddlTipoDispositivo.ReadOnly = true;
                txtDescricao.ReadOnly = true;
                txtSerial.ReadOnly = true;
                chSituacao.ReadOnly = true;
                chRecDin.ReadOnly = true;
                chRecDeb.ReadOnly = true;
                chRecCred.ReadOnly = true;
                chRecPix.ReadOnly = true;
                chTelaSempreLigada.ReadOnly = true;
                chImpReciboCliente.ReadOnly = true;
                ddlAgenteUsuarioAut_Id.ReadOnly = true;
                // Disables the combo button that clears the selection, so the autonomous user
                // cannot be removed in view mode.
                ddlAgenteUsuarioAut_Id.Buttons[0].Enabled = false;
                txtTempoSessao.ReadOnly = true;
                chControlarBobina.ReadOnly = true;
                txtTamanhoBobina.ReadOnly = true;
                txtPercentualAlertaBobina.ReadOnly = true;
                txtSenhaTrocaBobina.ReadOnly = true;
                txtSuporteCelular.ReadOnly = true;
                txtSuporteEmail.ReadOnly = true;
                chLogErro.ReadOnly = true;
                chLogDebug.ReadOnly = true;
                chLogInformacao.ReadOnly = true;

                // Both save items are hidden, so only Voltar stays available.
                menuToolbar.Items.FindByName("SalvarNovo").Visible = false;
                menuToolbar.Items.FindByName("SalvarVoltar").Visible = false;
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(this.menuToolbar, Utilitarios.MensagemErro(ex));
            }
        }

        /// <summary>
        /// Saves the form for the current action. The permission and duplicate checks run first and
        /// end with an alert instead of saving. Any other action passes the checks but neither
        /// inserts nor updates, and still redirects.
        /// </summary>
        private void Salvar(bool fechar)
        {
            if (Utilitarios.GetAcao() == AcoesPagina.Incluir && !PermiteIncluir)
                Utilitarios.Alerta(this.Page, "O usuário logado não pode incluir registros.");
            else if (Utilitarios.GetAcao() == AcoesPagina.Alterar && !PermiteAlterar)
                Utilitarios.Alerta(this.Page, "O usuário logado não pode alterar registros.");
            else
            {
                // The serial lookup runs outside the try, so an exception from Obter is not turned
                // into an alert here.
                var disp = _dispositivoService.Obter(txtSerial.Text);
                // On include, any device with the serial blocks the save. On alter, only a device
                // with a different Id blocks it. For example, while editing device 12, its own
                // serial passes, but the serial of device 15 is rejected.
                if (((Utilitarios.GetAcao() == AcoesPagina.Incluir && disp != null) || (Utilitarios.GetAcao() == AcoesPagina.Alterar && disp != null && disp.Dispositivo_Id != Id)))
                {
                    Utilitarios.Alerta(this.Page, "Já existe um dispositivo cadastrado com esse serial!.");
                }
                else
                {
                    try
                    {
                        BaseLogic.Entities.Dispositivos inf = PreencherObjeto();

                        if (Utilitarios.GetAcao() == AcoesPagina.Incluir)
                        {
                            _dispositivoService.Incluir(inf);
                            Dados.Add(inf);
                            // Id takes the Dispositivo_Id held by inf after Incluir, and the
                            // Salvar(true) redirect passes it to the list page.
                            Id = inf.Dispositivo_Id;
                        }
                        else if (Utilitarios.GetAcao() == AcoesPagina.Alterar)
                        {
                            // The previous version comes from the session list. If it is not
                            // found, infAnt is null and the comparison throws into the catch.
                            BaseLogic.Entities.Dispositivos infAnt = (Dados.FirstOrDefault(t => t.Dispositivo_Id == Id.Value));

                            // Alterar is called only when a compared field differs. Otherwise
                            // nothing is sent, and the page still redirects. The Cel flags, the
                            // user name and the fixed fields are not compared.
                            if (
                                    infAnt.TipoDisp != inf.TipoDisp ||
                                    infAnt.Descricao != inf.Descricao ||
                                    infAnt.Serial != inf.Serial ||
                                    infAnt.RecDin != inf.RecDin ||
                                    infAnt.RecDeb != inf.RecDeb ||
                                    infAnt.RecCred != inf.RecCred ||
                                    infAnt.RecPix != inf.RecPix ||
                                    infAnt.TelaSempreLigada != inf.TelaSempreLigada ||
                                    infAnt.ImpReciboCliente != inf.ImpReciboCliente ||
                                    infAnt.UsuarioAutonomo_Id != inf.UsuarioAutonomo_Id ||
                                    infAnt.Situacao != inf.Situacao ||
                                    infAnt.Tempo_Sessao != inf.Tempo_Sessao ||
                                    infAnt.TamanhoBobina != inf.TamanhoBobina ||
                                    infAnt.PercentualAlertaBobina != inf.PercentualAlertaBobina ||
                                    infAnt.SenhaTrocaBobina != inf.SenhaTrocaBobina ||
                                    infAnt.SuporteCelular != inf.SuporteCelular ||
                                    infAnt.SuporteEmail != inf.SuporteEmail ||
                                    infAnt.LogErro != inf.LogErro ||
                                    infAnt.LogInformacao != inf.LogInformacao ||
                                    infAnt.LogDebug != inf.LogDebug
                            )
                            {
                                _dispositivoService.Alterar(inf);
                                // The old entry is replaced with the new object so that later
                                // views in this session see the saved values.
                                Dados.Remove(infAnt);
                                Dados.Add(inf);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Utilitarios.Alerta(this.menuToolbar, Utilitarios.MensagemErro(ex));
                        // On error the method returns before redirecting, so the user stays on the
                        // form with the entered values.
                        return;
                    }

                    // The redirects sit outside the try. Response.Redirect ends the response by
                    // throwing ThreadAbortException, so inside the try the catch would turn it
                    // into an error alert.
                    if (fechar)
                        Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Consultar, "Id", Id));
                    else
                        Response.Redirect(Utilitarios.Redirecionar(this.Page.Request.Path, AcoesPagina.Incluir));
                }
            }
        }

        /// <summary>
        /// Binds every DispositivoTipo value. Each item's value is its int, and its text comes from
        /// the GetDescription extension.
        /// </summary>
        private void CarregarTipoDispositivo(ASPxComboBox combo)
        {
            try
            {
                combo.DataSource = Enum.GetValues(typeof(DispositivoTipo)).Cast<DispositivoTipo>().Select(
                    t => new { Id = (int)t, Nome = t.GetDescription() }
                    );
                combo.TextField = "Nome";
                combo.ValueField = "Id";
                combo.DataBind();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Fetches all autonomous users, stores them in session, and then binds them. Any error is
        /// rethrown with only its message, so the calling Prepara method shows it.
        /// </summary>
        private void CarregarUsuarioAut()
        {
            try
            {
                this.Lista_AgenteUsuarioAut = _agenteUsuarioService.ObterAll().ToList();

                this.BindUsuarioAut();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Only binds from the session list. Unlike the loaders, it reports its own errors as an
        /// alert on the combo and does not throw.
        /// </summary>
        private void BindUsuarioAut()
        {
            try
            {
                this.ddlAgenteUsuarioAut_Id.DataSource = this.Lista_AgenteUsuarioAut;
                this.ddlAgenteUsuarioAut_Id.DataBind();
            }
            catch (Exception ex)
            {
                Utilitarios.Alerta(this.ddlAgenteUsuarioAut_Id, Utilitarios.MensagemErro(ex));
            }
        }

        /// <summary>
        /// When an autonomous user is selected, the cash box is unchecked and disabled. Clearing
        /// the selection enables the box again but leaves it unchecked. PreencherObjeto applies the
        /// same rule when it saves.
        /// </summary>
        private void ControlaRecDin()
        {
            if (this.ddlAgenteUsuarioAut_Id.Value != null)
            {
                chRecDin.Checked = false;
                chRecDin.Enabled = false;
            }
            else
                chRecDin.Enabled = true;
        }

        /// <summary>
        /// Each toggle resets the bobina boxes to defaults or zeros, so any values typed earlier
        /// are lost.
        /// </summary>
        protected void chControlarBobina_CheckedChanged(object sender, EventArgs e)
        {
            HabilitarControleBobina(chControlarBobina.Checked);
        }

        /// <summary>
        /// Enables or disables the five bobina boxes and sets them to the matching starting values.
        /// Callers that load stored data must call this first and fill the boxes afterwards.
        /// </summary>
        private void HabilitarControleBobina(bool habilitar)
        {
            txtTamanhoBobina.Enabled = habilitar;
            txtPercentualAlertaBobina.Enabled = habilitar;
            txtSenhaTrocaBobina.Enabled = habilitar;
            txtSuporteCelular.Enabled = habilitar;
            txtSuporteEmail.Enabled = habilitar;

            if (!habilitar)
            {
                txtTamanhoBobina.Value = 0;
                txtPercentualAlertaBobina.Value = 0;
                txtSenhaTrocaBobina.Value = 0;
                txtSuporteCelular.Value = string.Empty;
                txtSuporteEmail.Value = string.Empty;
            }
            else
            {
                // Turning control on fills the default size, alert percentage and password, and
                // clears the support contacts.
                txtTamanhoBobina.Value = 2200;
                txtPercentualAlertaBobina.Value = 90;
                txtSenhaTrocaBobina.Value = 7600;
                txtSuporteCelular.Value = string.Empty;
                txtSuporteEmail.Value = string.Empty;
            }
        }

        #endregion

        #region Eventos UsuarisAut
        /// <summary>
        /// The combo button clears the autonomous user. The RecDin rule is applied again so that
        /// the cash box becomes enabled.
        /// </summary>
        protected void ddlAgenteUsuarioAut_Id_ButtonClick(object source, DevExpress.Web.ButtonEditClickEventArgs e)
        {
            ddlAgenteUsuarioAut_Id.SelectedItem = null;
            ControlaRecDin();
        }

        /// <summary>
        /// A new selection locks and unchecks the cash box. The same happens in ControlaRecDin when
        /// the selection is kept.
        /// </summary>
        protected void ddlAgenteUsuarioAut_Id_SelectedIndexChanged(object sender, EventArgs e)
        {
            ControlaRecDin();
        }
        #endregion
    }
}
