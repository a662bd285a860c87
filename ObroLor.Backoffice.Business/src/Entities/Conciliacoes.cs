using System;

namespace ObroLor.Backoffice.Business.Entities
{
    /// <summary>
    /// Pagamento recebido do BigPag. Transacao_Id é a venda que ele diz pagar (referenceId) e
    /// Conciliado diz se a venda foi achada com o mesmo valor.
    /// </summary>
    public class Conciliacoes
    {
        public string Id { get; set; }
        public DateTime DataHora { get; set; }
        public string Status { get; set; }
        public string FormaPagamento { get; set; }
        public string Bandeira { get; set; }
        public decimal Valor { get; set; }
        public decimal ValorLiquido { get; set; }
        public string Nsu { get; set; }
        public string Autorizacao { get; set; }
        public decimal? Transacao_Id { get; set; }
        public bool Conciliado { get; set; }
    }
}
