/*
 * Input for a top-up: one transaction id and one Dinheiro flag shared by a list of cards, each
 * with its own number and amount.
 */
using System.Collections.Generic;

namespace ObroLor.Backoffice.Integration.RecargaParceiro.Models
{
    public class RecargaRequest
    {
        public decimal TransacaoId { get; set; }
        public IEnumerable<RecargaCartaoRequest> Cartoes { get; set; }
        public bool Dinheiro { get; set; }
    }

    public class RecargaCartaoRequest
    {
        public string NumeroCT { get; set; }
        public decimal Valor { get; set; }
    }
}
