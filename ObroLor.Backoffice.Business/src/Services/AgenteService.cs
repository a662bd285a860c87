/*
 * Passes each agent operation straight to the injected IAgenteRepository, with no validation,
 * filtering or transaction of its own, so every rule and failure comes from the repository.
 */
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Services
{
    public class AgenteService : IAgenteService
    {
        private readonly IAgenteRepository _agenteRepository;

        public AgenteService(IAgenteRepository agenteRepository)
        {
            _agenteRepository = agenteRepository;
        }

        /// <summary>
        /// The sequence comes back exactly as the repository built it, with no ordering or copying
        /// added here.
        /// </summary>
        public IEnumerable<Agentes> Obter() => _agenteRepository.Obter();

        public void Incluir(Agentes agente) => _agenteRepository.Incluir(agente);

        public void Alterar(Agentes agente) => _agenteRepository.Alterar(agente);

        public void Excluir(Agentes agente) => _agenteRepository.Excluir(agente);
    }
}
