/*
 * Service contract that only lists people, as IPessoaRepository does.
 */
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface IPessoaService
    {
        IEnumerable<Pessoas> Obter();
    }
}
