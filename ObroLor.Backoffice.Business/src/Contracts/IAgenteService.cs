/*
 * Service contract that mirrors IAgenteRepository operation for operation: list agents, and
 * insert, update or delete one.
 */
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface IAgenteService
    {
        IEnumerable<Agentes> Obter();
        void Incluir(Agentes agente);
        void Alterar(Agentes agente);
        void Excluir(Agentes agente);
    }
}
