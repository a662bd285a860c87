using System;

namespace ObroLor.Backoffice.Business.Entities
{
    /// <summary>
    /// Título (boleto) gerado no fechamento de um caixa, que o agente paga. Em aberto enquanto
    /// DataPagamento é nulo; vencido quando em aberto depois do vencimento.
    /// </summary>
    public class CaixasTitulos
    {
        public decimal Caixa_Fcht_Tit_Id { get; set; }
        public decimal Caixa_Id { get; set; }
        public string AgenteTipo { get; set; }
        public string Agente { get; set; }
        public DateTime DataGeracao { get; set; }
        public DateTime DataVencimento { get; set; }
        public decimal Valor { get; set; }
        public DateTime? DataPagamento { get; set; }
    }
}
