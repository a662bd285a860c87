/*
 * Returns the app PIX details of one sale by its id, exactly as the repository gives them.
 */
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Services
{
    public class TransacaoAppPixService : ITransacaoAppPixService
    {
        private readonly ITransacaoAppPixRepository _repositorio;

        public TransacaoAppPixService(ITransacaoAppPixRepository repositorio)
        {
            _repositorio = repositorio;
        }

        public TransacoesAppPix Obter(decimal transacao_Id) => _repositorio.Obter(transacao_Id);
    }
}
