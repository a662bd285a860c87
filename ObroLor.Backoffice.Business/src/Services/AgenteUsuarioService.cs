/*
 * Forwards agent-user queries and writes to the injected IAgenteUsuarioRepository, adding no
 * validation or normalization. CPF/CNPJ, e-mail and phone values reach the repository exactly as
 * typed, so any formatting rules live there or in the caller.
 */
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Services
{
    public class AgenteUsuarioService : IAgenteUsuarioService
    {
        private readonly IAgenteUsuarioRepository _agenteUsuarioRepository;

        public AgenteUsuarioService(IAgenteUsuarioRepository agenteUsuarioRepository)
        {
            _agenteUsuarioRepository = agenteUsuarioRepository;
        }

        public IEnumerable<AgenteUsuarios> ObterAll() => _agenteUsuarioRepository.ObterAll();

        public IEnumerable<AgenteUsuarios> ObterByAgente(int agente_id) => _agenteUsuarioRepository.ObterByAgente(agente_id);

        /// <summary>
        /// Single-record lookups return the repository's result unchanged; what a missing match
        /// produces is decided by the repository, not here.
        /// </summary>
        public AgenteUsuarios ObterByCpfCnpj(string cpfCnpj) => _agenteUsuarioRepository.ObterByCpfCnpj(cpfCnpj);

        public AgenteUsuarios ObterByEmail(string email) => _agenteUsuarioRepository.ObterByEmail(email);

        public AgenteUsuarios ObterByCelular(string celular) => _agenteUsuarioRepository.ObterByCelular(celular);

        /// <summary>
        /// Incluir, Alterar and Excluir keep no state and perform no existence or duplicate checks
        /// before delegating.
        /// </summary>
        public void Incluir(AgenteUsuarios usuario) => _agenteUsuarioRepository.Incluir(usuario);

        public void Alterar(AgenteUsuarios usuario) => _agenteUsuarioRepository.Alterar(usuario);

        public void Excluir(AgenteUsuarios usuario) => _agenteUsuarioRepository.Excluir(usuario);
    }
}
