using System;
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface ICaixaRepository
    {
        /// <summary>
        /// Caixas abertos no período; agente tipos, agentes e usuários como ids separados por vírgula.
        /// </summary>
        IEnumerable<Caixas> Obter(DateTime dataIni, DateTime dataFin, string agenteTipos, string agentes, string usuarios, int? situacao);
    }
}
