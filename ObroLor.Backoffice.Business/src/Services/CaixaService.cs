/*
 * Forwards a filtered cash-session query to the injected ICaixaRepository unchanged.
 */
using System;
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Services
{
    public class CaixaService : ICaixaService
    {
        private readonly ICaixaRepository _repositorio;

        public CaixaService(ICaixaRepository repositorio)
        {
            _repositorio = repositorio;
        }

        /// <summary>
        /// The id filters are comma-separated strings. In CaixaRepository a null filter means any
        /// value and situacao null means any status.
        /// </summary>
        public IEnumerable<Caixas> Obter(DateTime dataIni, DateTime dataFin, string agenteTipos, string agentes, string usuarios, int? situacao)
            => _repositorio.Obter(dataIni, dataFin, agenteTipos, agentes, usuarios, situacao);
    }
}
