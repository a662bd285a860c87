/*
 * Returns the PIX record of one sale by its id, exactly as the repository provides it.
 */
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Services
{
    public class TransacaoPixService : ITransacaoPixService
    {
        private readonly ITransacaoPixRepository _repositorio;

        public TransacaoPixService(ITransacaoPixRepository repositorio)
        {
            _repositorio = repositorio;
        }

        public TransacoesPix Obter(decimal transacao_Id) => _repositorio.Obter(transacao_Id);
    }
}
