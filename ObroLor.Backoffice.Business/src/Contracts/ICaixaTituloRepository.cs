using System;
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface ICaixaTituloRepository
    {
        /// <summary>
        /// Títulos gerados e vencendo nos períodos; pago e vencido são valores de SimNao.
        /// </summary>
        IEnumerable<CaixasTitulos> Obter(DateTime dataGerIni, DateTime dataGerFin, DateTime dataVencIni, DateTime dataVencFin, string agenteTipos, string agentes, int? pago, int? vencido);
    }
}
