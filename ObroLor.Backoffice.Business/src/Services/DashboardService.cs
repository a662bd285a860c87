/*
 * Asks the repository for per-device figures counted from the start of the current local day,
 * since DateTime.Today is that date at midnight.
 */
using System;
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Dtos;

namespace ObroLor.Backoffice.Business.Services
{
    public class DashboardService : IDashboardService
    {
        private readonly IDashboardRepository _repositorio;

        public DashboardService(IDashboardRepository repositorio)
        {
            _repositorio = repositorio;
        }

        public IEnumerable<DashboardDispositivoDto> DadosDispositivos() => _repositorio.DadosDispositivos(DateTime.Today);
    }
}
