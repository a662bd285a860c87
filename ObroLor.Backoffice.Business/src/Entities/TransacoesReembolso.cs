using System;

namespace ObroLor.Backoffice.Business.Entities
{
    /// <summary>
    /// Reembolso de uma venda: quem fez, quando, e os dados do estorno no cartão (TEF) ou do PIX devolvido.
    /// </summary>
    public class TransacoesReembolso
    {
        public decimal Transacao_Id { get; set; }
        public decimal Usuario_Id { get; set; }
        public string Autorizacao { get; set; }
        public DateTime? DataAutorizacao { get; set; }
        public string IdTransacao { get; set; }
        public string Instituicao { get; set; }
        public string ModPagamento { get; set; }
        public string NsuHost { get; set; }
        public string NsuSitef { get; set; }
        public string NumeroCartao { get; set; }
        public string Integracao_ID { get; set; }
        public string Tx_Id { get; set; }
    }
}
