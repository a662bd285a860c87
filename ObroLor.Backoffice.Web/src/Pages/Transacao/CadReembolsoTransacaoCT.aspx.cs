/*
 * Code-behind for a Web Forms page that records a refund for an existing transaction. On the first
 * request in insert mode it reads the transaction Id from the query string and stores it in view
 * state. It then works out the payment type from the transaction amounts, locks that choice, shows
 * either the PIX or the TEF fields, and prefills them from the stored PIX or TEF record. Saving
 * builds a TEF record from the form, or reloads the PIX record with the edited TxId, and passes it
 * to the refund service with the logged-in user. Id must be set before PrepararFormulario or
 * Salvar run, because both read Id.Value.
 */
using DevExpress.Web;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Business.Enums;
using ObroLor.Backoffice.Core.Extension;
using ObroLor.Backoffice.Web.Classes;
using System;
using System.Linq;
using System.Web.UI;
using Utils.Classes;

namespace ObroLor.Backoffice.Web.Pages.Transacao
{
    public class CadReembolsoTransacaoCT : Page
    {
        /// <summary>
        /// Route of the listing page, used by the Back button and by the redirect after a
        /// successful refund.
        /// </summary>
        public const string PaginaConsulta = "/TransacaoCT";
        private readonly ITransacaoService _transacaoService;
        private readonly ITransacaoPixService _transacaoPixService;
        private readonly ITransacaoTefService _transacaoTefService;

        protected ASPxMenu menuToolbar;
        protected ASPxFormLayout frmCadastro;
        protected ASPxComboBox ddlTipoPagamento;
        protected ASPxTextBox txtTxId;
        protected ASPxTextBox txtAutorizacao;
        protected ASPxDateEdit txtDataAutorizacao;
        protected ASPxTextBox txtNsu;
        protected ASPxComboBox ddlBandeira;
        protected ASPxCheckBox chNumeroCartao;
        protected ASPxTextBox txtNumeroCartao;

        /// <summary>
        /// Stays null until PreparaInclusao sets it, so later postbacks need that first insert-mode
        /// load to have happened.
        /// </summary>
        private decimal? Id
        {
            get
            {
                try
                {
                    return (decimal?)ViewState["Id"];
                }
                catch (Exception e)
                {
                    throw e;
                }

            }
            set
            {
                ViewState["Id"] = value;
            }
        }
        public CadReembolsoTransacaoCT(ITransacaoService transacaoService, ITransacaoPixService transacaoPixService, ITransacaoTefService transacaoTefService)
        {
            _transacaoService = transacaoService;
            _transacaoPixService = transacaoPixService;
            _transacaoTefService = transacaoTefService;
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs only on the first request; on postbacks the controls keep their state
            // through view state.
            if (!IsPostBack)
            {
                //Seta acao do registro
                var acao = Utilitarios.GetAcao();
                // Any other action does no setup here, so Id stays unset.
                if (acao == AcoesPagina.Inserir)
                {
                    PreparaInclusao();
                }
            }
        }

        protected void menuToolbar_ItemClick(object source, MenuItemEventArgs e)
        {
            // These item names have to match the names given to the toolbar items in the markup.
            if (e.Item.Name == "SalvarVoltar")
            {
                this.Salvar();
            }
            else if (e.Item.Name == "Voltar")
            {
                Response.Redirect(Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Consultar));
            }
        }

        protected void ddlTipoPagamento_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // Value holds the boxed int bound as Id in CarregarTipoPagamento, so it unboxes
            // straight to the enum.
            var tipoPagamento = (TipoPagamento)ddlTipoPagamento.Value;
            PrepararFormulario(tipoPagamento);
        }

        protected void chNumeroCartao_CheckedChanged(Object sender, EventArgs e)
        {
            // This clears the card text or resets it to the placeholder before focusing the box.
            this.InformarNumeroCartao(chNumeroCartao.Checked);
            txtNumeroCartao.Focus();
        }
        private void PreparaInclusao()
        {
            // Id is kept in view state so it survives postbacks; a missing query string leaves it
            // null and the .Value on the next call throws.
            this.Id = !string.IsNullOrEmpty(Request.QueryString["Id"]) ? decimal.Parse(Request.QueryString["Id"]) : (decimal?)null;

            this.CarregarTipoPagamento(ddlTipoPagamento);
            TransacoesCT transacao = _transacaoService.Obter(this.Id.Value);
            if (transacao != null)
            {
                // Inference example: ValPix 10 gives PIX; ValPix 0 with ValCred 25 gives Tef; both
                // 0 gives TefDebito.
                var tipoPagamento = transacao.ValPix > 0 ? TipoPagamento.PIX : transacao.ValCred > 0 ? TipoPagamento.Tef : TipoPagamento.TefDebito;
                this.PrepararFormulario(tipoPagamento);
                // The lookup uses the int value because the combo's ValueField is the int Id.
                ddlTipoPagamento.SelectedIndex = ddlTipoPagamento.Items.IndexOfValue((int)tipoPagamento);
                // The type is derived from the transaction, so the user cannot change it.
                ddlTipoPagamento.Enabled = false;
            }
        }

        /// <summary>
        /// A null type hides every PIX and TEF item. A PIX type shows only TxId. Any other type
        /// shows the TEF items and prefills them.
        /// </summary>
        private void PrepararFormulario(TipoPagamento? tipoPagamento)
        {
            var eTipoPagamentoPix = tipoPagamento == TipoPagamento.PIX;

            // Campos PIX
            frmCadastro.FindItemByFieldName("TxId").Visible = tipoPagamento.HasValue && eTipoPagamentoPix;

            // Campos TEF
            frmCadastro.FindItemByFieldName("Autorizacao").Visible = tipoPagamento.HasValue && !eTipoPagamentoPix;
            frmCadastro.FindItemByFieldName("DataAutorizacao").Visible = tipoPagamento.HasValue && !eTipoPagamentoPix;
            frmCadastro.FindItemByFieldName("Nsu").Visible = tipoPagamento.HasValue && !eTipoPagamentoPix;
            frmCadastro.FindItemByFieldName("Bandeira").Visible = tipoPagamento.HasValue && !eTipoPagamentoPix;
            frmCadastro.FindItemByFieldName("InformarNumeroCartao").Visible = tipoPagamento.HasValue && !eTipoPagamentoPix;
            frmCadastro.FindItemByFieldName("NumeroCartao").Visible = tipoPagamento.HasValue && !eTipoPagamentoPix;
            // This runs before the prefill below, so a stored card number can replace the
            // placeholder text it sets.
            this.InformarNumeroCartao(chNumeroCartao.Checked);

            if (tipoPagamento.HasValue && !eTipoPagamentoPix)
            {
                // The brand list is rebound on every call, which clears any earlier selection.
                CarregarBandeira(ddlBandeira);

                TransacoesTef transacaoTef = _transacaoTefService.Obter(Id.Value);
                if (transacaoTef != null)
                {
                    txtAutorizacao.Text = transacaoTef.Autorizacao;
                    txtDataAutorizacao.Date = transacaoTef.DataAutorizacao;

                    if (!string.IsNullOrEmpty(transacaoTef.NsuHost))
                    {
                        txtNsu.Text = transacaoTef.NsuHost;
                    }

                    // Maps the stored institution text to a brand. Enum GetHashCode returns the
                    // underlying int, which matches the bound Id. Unlisted names leave no brand
                    // selected.
                    if ((transacaoTef.Instituicao == "VISA ELECTRON") || (transacaoTef.Instituicao == "VISA"))
                    {
                        ddlBandeira.SelectedItem = ddlBandeira.Items.FindByValue(Bandeira.Visa.GetHashCode());
                    }
                    else if ((transacaoTef.Instituicao == "MAESTRO") || (transacaoTef.Instituicao == "MASTERCARD"))
                    {
                        ddlBandeira.SelectedItem = ddlBandeira.Items.FindByValue(Bandeira.MasterCard.GetHashCode());
                    }
                    else if ((transacaoTef.Instituicao == "ELO") || (transacaoTef.Instituicao == "ELO DEBITO") || (transacaoTef.Instituicao == "ELO CREDITO"))
                    {
                        ddlBandeira.SelectedItem = ddlBandeira.Items.FindByValue(Bandeira.Elo.GetHashCode());
                    }
                    else if (transacaoTef.Instituicao == "AMEX")
                    {
                        ddlBandeira.SelectedItem = ddlBandeira.Items.FindByValue(Bandeira.Amex.GetHashCode());
                    }

                    // When the card number is empty, the text set by InformarNumeroCartao stays in
                    // place.
                    if (!string.IsNullOrEmpty(transacaoTef.NumeroCartao))
                    {
                        txtNumeroCartao.Text = transacaoTef.NumeroCartao;
                    }
                }
            }
            else if (tipoPagamento.HasValue && eTipoPagamentoPix)
            {
                TransacoesPix transacaoPix = _transacaoPixService.Obter(Id.Value);
                if (transacaoPix != null)
                {
                    txtTxId.Text = transacaoPix.Tx_Id;
                }
            }
        }
        private void CarregarTipoPagamento(ASPxComboBox combo)
        {
            try
            {
                // Each enum member becomes an item whose value is its int and whose text is its
                // description.
                combo.DataSource = Enum.GetValues(typeof(TipoPagamento)).Cast<TipoPagamento>()
                   .Select(t => new { Id = (int)t, Nome = t.GetDescription() });
                combo.TextField = "Nome";
                combo.ValueField = "Id";
                combo.DataBind();
            }
            catch (Exception e)
            {
                // Only the message is kept; the original exception type and stack are dropped.
                throw new Exception(e.Message);
            }
        }
        private void CarregarBandeira(ASPxComboBox combo)
        {
            try
            {
                combo.DataSource = Enum.GetValues(typeof(Bandeira)).Cast<Bandeira>()
                   .Select(t => new { Id = (int)t, Nome = t.GetDescription() });
                combo.TextField = "Nome";
                combo.ValueField = "Id";
                combo.DataBind();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        private void InformarNumeroCartao(bool habilitar)
        {
            // Disabled means no card number is given, so the box shows a fixed placeholder with no
            // mask.
            txtNumeroCartao.Text = habilitar ? string.Empty : "NÃO INFORMADO";
            txtNumeroCartao.Enabled = habilitar;
            // The 9 positions in the mask accept digits.
            txtNumeroCartao.MaskSettings.Mask = habilitar ? "999999XXXXXX9999" : string.Empty;
            txtNumeroCartao.MaskSettings.ShowHints = habilitar;
        }
        private void Salvar()
        {
            try
            {
                // A missing selection throws here and ends up in the catch below as an alert.
                TipoPagamento tipoPagamento = (TipoPagamento)ddlTipoPagamento.SelectedItem.Value;
                TransacoesTef transacaoTef = null;
                TransacoesPix transacaoPix = null;

                // Any other enum value sends both records as null to the refund service.
                switch (tipoPagamento)
                {
                    case TipoPagamento.Tef:
                    case TipoPagamento.TefDebito:
                        transacaoTef = ObterTransacaoTef();
                        break;
                    case TipoPagamento.PIX:
                        transacaoPix = ObterTransacaoPix();
                        break;
                }

                // The user id comes from the session as text and is parsed to decimal; if the
                // session is missing, the call fails and an alert is shown.
                decimal idUsuario = decimal.Parse(SessionsRep.GetSession(this.Page, Sessoes.IdUsuario_Logado).ToString());
                this._transacaoService.ReembolsarTransacao(this.Id.Value, transacaoTef, transacaoPix, idUsuario);
            }

            catch (Exception e)
            {
                // The early return shows the error and skips the success redirect, so the user
                // stays on the form.
                Utilitarios.Alerta(menuToolbar, Utilitarios.MensagemErro(e));
                return;
            }
            // On success the page redirects to the listing page in edit mode, carrying the same
            // Id.
            Utilitarios.AlertaRedireciona(menuToolbar, "Reembolso efetuado com sucesso!", Utilitarios.Redirecionar(PaginaConsulta, AcoesPagina.Editar, "Id", this.Id));
        }
        private TransacoesTef ObterTransacaoTef()
        {
            string autorizacao = txtAutorizacao.Text;
            // An empty or invalid date throws here; Salvar catches it and shows an alert.
            DateTime dataAutorizacao = DateTime.Parse(txtDataAutorizacao.Text);
            string nsu = txtNsu.Text;
            // The brand's display text is saved, not its numeric value.
            string bandeira = ddlBandeira.SelectedItem.Text;
            string numeroCartao = txtNumeroCartao.Text;

            // The single NSU field fills IdTransacao, NsuHost and NsuSitef.
            return new TransacoesTef
            {
                Autorizacao = autorizacao,
                DataAutorizacao = dataAutorizacao,
                IdTransacao = nsu,
                Instituicao = bandeira,
                ModPagamento = ddlTipoPagamento.SelectedItem.Text,
                NsuHost = nsu,
                NsuSitef = nsu,
                NumeroCartao = numeroCartao
            };
        }
        private TransacoesPix ObterTransacaoPix()
        {
            // The stored PIX record is reloaded and only Tx_Id is replaced. If no record exists,
            // this throws inside Salvar's try block.
            TransacoesPix transacao = _transacaoPixService.Obter(Id.Value);
            transacao.Tx_Id = txtTxId.Text;
            return transacao;
        }
    }
}
