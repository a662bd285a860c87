using System;

namespace ObroLor.Backoffice.Business.Entities
{
    /// <summary>
    /// Lançamento da conta corrente do agente: Valor positivo é crédito, negativo é débito, e Saldo
    /// é o saldo depois do lançamento.
    /// </summary>
    public class AgenteContaCorrente
    {
        public decimal Mov_Id { get; set; }
        public DateTime DataMov { get; set; }
        public string Historico { get; set; }
        public decimal Valor { get; set; }
        public decimal Saldo { get; set; }
    }
}
