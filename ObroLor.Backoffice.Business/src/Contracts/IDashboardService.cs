using System.Collections.Generic;
using ObroLor.Backoffice.Business.Dtos;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface IDashboardService
    {
        /// <summary>
        /// Os dispositivos com as vendas confirmadas de hoje.
        /// </summary>
        IEnumerable<DashboardDispositivoDto> DadosDispositivos();
    }
}
