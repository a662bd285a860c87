/*
 * Forwards a filtered query for cash-closing titles to the injected ICaixaTituloRepository
 * unchanged.
 */
using System;
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Services
{
    public class CaixaTituloService : ICaixaTituloService
    {
        private readonly ICaixaTituloRepository _repositorio;

        public CaixaTituloService(ICaixaTituloRepository repositorio)
        {
            _repositorio = repositorio;
        }

        /// <summary>
        /// Both date ranges apply together. pago and vencido are compared against SimNao.Sim in
        /// CaixaTituloRepository, where null disables each filter.
        /// </summary>
        public IEnumerable<CaixasTitulos> Obter(DateTime dataGerIni, DateTime dataGerFin, DateTime dataVencIni, DateTime dataVencFin, string agenteTipos, string agentes, int? pago, int? vencido)
            => _repositorio.Obter(dataGerIni, dataGerFin, dataVencIni, dataVencFin, agenteTipos, agentes, pago, vencido);
    }
}
