/*
 * Forwards agent-type reads and writes to the injected IAgenteTipoRepository without any checks.
 * The same object passed in reaches the repository, so an id the repository assigns during Incluir
 * is visible on the caller's instance afterwards.
 */
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Services
{
    public class AgenteTipoService : IAgenteTipoService
    {
        private readonly IAgenteTipoRepository _agenteTipoRepository;

        public AgenteTipoService(IAgenteTipoRepository agenteTipoRepository)
        {
            _agenteTipoRepository = agenteTipoRepository;
        }

        public IEnumerable<AgenteTipos> Obter() => _agenteTipoRepository.Obter();

        public void Incluir(AgenteTipos agenteTipo) => _agenteTipoRepository.Incluir(agenteTipo);

        public void Alterar(AgenteTipos agenteTipo) => _agenteTipoRepository.Alterar(agenteTipo);

        public void Excluir(AgenteTipos agenteTipo) => _agenteTipoRepository.Excluir(agenteTipo);
    }
}
