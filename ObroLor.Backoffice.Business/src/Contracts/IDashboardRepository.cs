using System;
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Dtos;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface IDashboardRepository
    {
        /// <summary>
        /// Todos os dispositivos, com a última venda e as vendas confirmadas do dia.
        /// </summary>
        IEnumerable<DashboardDispositivoDto> DadosDispositivos(DateTime dia);
    }
}
