using System;
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface IMovimentoService
    {
        /// <summary>
        /// Extrato: uma linha de saldo anterior em "inicio" e os lançamentos do período com o saldo
        /// acumulado.
        /// </summary>
        IEnumerable<AgenteContaCorrente> ObterContaCorrente(DateTime inicio, DateTime fim, int idAgente);
    }
}
