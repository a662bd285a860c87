/*
 * Card payment of a POS sale, which ITransacaoTefRepository.Obter looks up by the sale's
 * Transacao_Id.
 */
using System;

namespace ObroLor.Backoffice.Business.Entities
{
    /// <summary>
    /// Pagamento com cartão de uma venda feita no POS.
    /// </summary>
    public class TransacoesTef
    {
        /// <summary>
        /// This is the payment row's own id; Transacao_Id links it to the sale in TransacoesCT.
        /// </summary>
        public decimal Transacao_Tef_Id { get; set; }
        public decimal Transacao_Id { get; set; }
        public string Autorizacao { get; set; }
        public DateTime DataAutorizacao { get; set; }
        public string IdTransacao { get; set; }
        public string Instituicao { get; set; }
        public string ModPagamento { get; set; }
        public string NsuHost { get; set; }
        public string NsuSitef { get; set; }
        public string NumeroCartao { get; set; }
    }
}
