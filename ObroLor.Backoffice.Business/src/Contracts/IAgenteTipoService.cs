/*
 * Service contract for agent types with the same four operations as IAgenteTipoRepository, one for
 * one.
 */
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface IAgenteTipoService
    {
        IEnumerable<AgenteTipos> Obter();
        void Incluir(AgenteTipos agenteTipo);
        void Alterar(AgenteTipos agenteTipo);
        void Excluir(AgenteTipos agenteTipo);
    }
}
