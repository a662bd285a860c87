/*
 * Agent configuration service that passes reads, updates and deletes straight to the injected
 * IAgenteConfigRepository. On insert it adds one rule: look up the agent first and refuse when a
 * configuration already exists.
 */
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Core.Exceptions;

namespace ObroLor.Backoffice.Business.Services
{
    public class AgenteConfigService : IAgenteConfigService
    {
        private readonly IAgenteConfigRepository _agenteConfigRepository;

        public AgenteConfigService(IAgenteConfigRepository agenteConfigRepository)
        {
            _agenteConfigRepository = agenteConfigRepository;
        }

        public IEnumerable<AgentesConfigs> Obter() => _agenteConfigRepository.Obter();

        public AgentesConfigs Obter(int agente_id) => _agenteConfigRepository.Obter(agente_id);

        /// <summary>
        /// Cada agente tem uma única configuração.
        /// </summary>
        public void Incluir(AgentesConfigs configs)
        {
            // Agente_Id is decimal while Obter takes an int, hence the cast. The lookup must come
            // first, because throwing DomainException here leaves storage untouched; a null
            // configs fails on this line.
            if (Obter((int)configs.Agente_Id) != null)
                throw new DomainException("Inclusão não permitida, a configuração para o agente selecionado já existe!");

            _agenteConfigRepository.Incluir(configs);
        }

        public void Alterar(AgentesConfigs configs) => _agenteConfigRepository.Alterar(configs);

        public void Excluir(AgentesConfigs configs) => _agenteConfigRepository.Excluir(configs);
    }
}
