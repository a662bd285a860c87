using System;
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface IMovimentoRepository
    {
        /// <summary>
        /// Lançamentos do agente no período, em ordem de data, sem o saldo.
        /// </summary>
        IEnumerable<AgenteContaCorrente> Obter(DateTime inicio, DateTime fim, int agente_Id);

        /// <summary>
        /// Soma dos lançamentos do agente antes da data.
        /// </summary>
        decimal ObterSaldo(DateTime data, int agente_Id);
    }
}
