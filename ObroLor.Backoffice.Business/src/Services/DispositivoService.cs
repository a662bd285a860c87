/*
 * Forwards device listing, lookup by serial and writes to the injected IDispositivoRepository,
 * adding no validation or duplicate-serial check.
 */
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Services
{
    public class DispositivoService : IDispositivoService
    {
        private readonly IDispositivoRepository _dispositivoRepository;

        public DispositivoService(IDispositivoRepository dispositivoRepository)
        {
            _dispositivoRepository = dispositivoRepository;
        }

        public IEnumerable<Dispositivos> Obter() => _dispositivoRepository.Obter();

        /// <summary>
        /// Lookup by serial; in DispositivoRepository an unknown serial yields null.
        /// </summary>
        public Dispositivos Obter(string serial) => _dispositivoRepository.Obter(serial);

        /// <summary>
        /// Incluir leaves id assignment to the repository, which sets it on this same object.
        /// </summary>
        public void Incluir(Dispositivos dispositivo) => _dispositivoRepository.Incluir(dispositivo);

        public void Alterar(Dispositivos dispositivo) => _dispositivoRepository.Alterar(dispositivo);

        public void Excluir(Dispositivos dispositivo) => _dispositivoRepository.Excluir(dispositivo);
    }
}
