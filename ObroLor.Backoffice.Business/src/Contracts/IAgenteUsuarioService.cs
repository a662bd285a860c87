/*
 * Service contract that matches IAgenteUsuarioRepository method for method; the three ObterBy
 * lookups return one AgenteUsuarios, while ObterAll and ObterByAgente return sequences.
 */
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface IAgenteUsuarioService
    {
        IEnumerable<AgenteUsuarios> ObterAll();
        IEnumerable<AgenteUsuarios> ObterByAgente(int agente_id);
        AgenteUsuarios ObterByCpfCnpj(string cpfCnpj);
        AgenteUsuarios ObterByEmail(string email);
        AgenteUsuarios ObterByCelular(string celular);
        void Incluir(AgenteUsuarios usuario);
        void Alterar(AgenteUsuarios usuario);
        void Excluir(AgenteUsuarios usuario);
    }
}
