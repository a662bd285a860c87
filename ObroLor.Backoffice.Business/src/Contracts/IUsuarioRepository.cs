using System.Collections.Generic;
using Utils.Classes;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface IUsuarioRepository
    {
        /// <summary>
        /// Usuário do login informado, ou null.
        /// </summary>
        Usuario Obter(string login);

        /// <summary>
        /// Itens de acesso do usuário na empresa, só os do módulo informado.
        /// </summary>
        IEnumerable<ItemAcesso> ObterDireitos(int idEmpresa, int idUsuario, string siglaModulo);

        /// <summary>
        /// Grava Senha e AltSenhaPrxLogin do usuário de IdUsuario.
        /// </summary>
        void AlterarSenha(Usuario usuario);

        /// <summary>
        /// Registra em ACAOSISTEMA a ação feita pelo usuário idUsuario da empresa idEmpresa.
        /// </summary>
        void RegistrarAcao(int idEmpresa, int idUsuario, string host, string url, string descricao);
    }
}
