using System;

namespace ObroLor.Backoffice.Business.Entities
{
    /// <summary>
    /// Pagamento com cartão de uma venda feita no aplicativo, um por venda.
    /// </summary>
    public class TransacoesAppTef
    {
        public decimal Transacao_Id { get; set; }
        public string Autorizacao { get; set; }
        public DateTime DataAutorizacao { get; set; }
        public string IdTransacao { get; set; }
        public string Instituicao { get; set; }
        public string ModPagamento { get; set; }
        public string NsuHost { get; set; }
        public string NumeroCartao { get; set; }
    }
}
