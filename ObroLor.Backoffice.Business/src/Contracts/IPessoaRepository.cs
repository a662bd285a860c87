/*
 * Storage contract that only lists people; it offers no writes.
 */
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface IPessoaRepository
    {
        IEnumerable<Pessoas> Obter();
    }
}
