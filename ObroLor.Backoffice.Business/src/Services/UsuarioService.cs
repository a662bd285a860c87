/*
 * Handles backoffice user authentication, permission lookup and password changes. Autenticar
 * compares the stored Senha directly with the value passed in, so callers must pass it in the same
 * form it is stored. RecuperarSenha and AlterarSenha both update the password through the
 * repository and then record an audit action under the acting user. They differ in the flag they
 * set: recovery marks AltSenhaPrxLogin as Sim, a change marks it Nao.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Business.Enums;
using ObroLor.Backoffice.Core.Exceptions;
using Utils.Classes;

namespace ObroLor.Backoffice.Business.Services
{
    public class UsuarioService : IUsuarioService
    {
        private readonly IUsuarioRepository _usuarioRepository;

        public UsuarioService(IUsuarioRepository usuarioRepository)
        {
            _usuarioRepository = usuarioRepository;
        }

        public Usuario Autenticar(string login, string senha)
        {
            var usuario = _usuarioRepository.Obter(login);
            // An unknown login and a wrong password both yield null, so callers cannot tell which
            // one failed.
            return usuario != null && usuario.Senha == senha ? usuario : null;
        }

        /// <summary>
        /// ToList materializes the permissions before returning.
        /// </summary>
        public List<ItemAcesso> ObterDireitos(int idEmpresa, int idUsuario, string siglaModulo)
            => _usuarioRepository.ObterDireitos(idEmpresa, idUsuario, siglaModulo).ToList();

        /// <summary>
        /// Eight lowercase hex characters: the "N" format gives 32 hex digits without hyphens, and
        /// the first 8 are kept.
        /// </summary>
        public string NovaSenha() => Guid.NewGuid().ToString("N").Substring(0, 8);

        public Usuario RecuperarSenha(int idEmpresa, int idUsuario, string host, string url, string login, string senha)
        {
            var usuario = _usuarioRepository.Obter(login);
            if (usuario == null)
                throw new DomainException("Usuário não encontrado!");

            // senha is stored exactly as received, and AltSenhaPrxLogin is set to Sim, unlike in
            // AlterarSenha.
            usuario.Senha = senha;
            usuario.AltSenhaPrxLogin = (int)SimNao.Sim;
            _usuarioRepository.AlterarSenha(usuario);
            // The audit entry names the recovered login and is attributed to idUsuario, the acting
            // user.
            _usuarioRepository.RegistrarAcao(idEmpresa, idUsuario, host, url, "Recuperação de senha do usuário " + login);
            return usuario;
        }

        public void AlterarSenha(int idEmpresa, int idUsuario, string host, string url, int idUsuarioAlterado, string senha, string senhaHash)
        {
            // Only the plain senha is checked for blank, but senhaHash is what gets stored, so
            // callers must pass both.
            if (string.IsNullOrWhiteSpace(senha))
                throw new DomainException("Informe a nova senha!");

            // The Usuario passed on carries only the id, the hash and the Nao flag.
            _usuarioRepository.AlterarSenha(new Usuario { IdUsuario = idUsuarioAlterado, Senha = senhaHash, AltSenhaPrxLogin = (int)SimNao.Nao });
            _usuarioRepository.RegistrarAcao(idEmpresa, idUsuario, host, url, "Alteração de senha do usuário " + idUsuarioAlterado);
        }
    }
}
