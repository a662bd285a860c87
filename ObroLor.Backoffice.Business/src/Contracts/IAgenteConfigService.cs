/*
 * Service contract with the same operations as IAgenteConfigRepository; AgenteConfigService
 * forwards each to it, but refuses a second configuration for one agent.
 */
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface IAgenteConfigService
    {
        IEnumerable<AgentesConfigs> Obter();
        AgentesConfigs Obter(int agente_id);
        void Incluir(AgentesConfigs configs);
        void Alterar(AgentesConfigs configs);
        void Excluir(AgentesConfigs configs);
    }
}
