using System.Collections.Generic;
using Utils.Classes;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface IUsuarioService
    {
        /// <summary>
        /// Usuário do login cuja senha tem o hash informado; null quando o login não existe ou o hash não confere.
        /// </summary>
        Usuario Autenticar(string login, string senha);

        List<ItemAcesso> ObterDireitos(int idEmpresa, int idUsuario, string siglaModulo);

        /// <summary>
        /// Nova senha aleatória, em texto.
        /// </summary>
        string NovaSenha();

        /// <summary>
        /// Grava o hash da nova senha do login, pede a troca no próximo login e devolve o usuário.
        /// idEmpresa, idUsuario, host e url identificam quem fez a ação.
        /// </summary>
        Usuario RecuperarSenha(int idEmpresa, int idUsuario, string host, string url, string login, string senha);

        /// <summary>
        /// Grava o hash (senhaHash) da nova senha do usuário idUsuarioAlterado e desliga a troca no próximo login.
        /// </summary>
        void AlterarSenha(int idEmpresa, int idUsuario, string host, string url, int idUsuarioAlterado, string senha, string senhaHash);
    }
}
