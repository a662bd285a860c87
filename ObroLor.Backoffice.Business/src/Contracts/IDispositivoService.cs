/*
 * Service contract for devices with the same operations as IDispositivoRepository, including the
 * lookup by serial string rather than by numeric id.
 */
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface IDispositivoService
    {
        IEnumerable<Dispositivos> Obter();
        Dispositivos Obter(string serial);
        void Incluir(Dispositivos dispositivo);
        void Alterar(Dispositivos dispositivo);
        void Excluir(Dispositivos dispositivo);
    }
}
