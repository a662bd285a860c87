/*
 * Returns the app TEF details of one sale by its id, exactly as the repository gives them.
 */
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Services
{
    public class TransacaoAppTefService : ITransacaoAppTefService
    {
        private readonly ITransacaoAppTefRepository _repositorio;

        public TransacaoAppTefService(ITransacaoAppTefRepository repositorio)
        {
            _repositorio = repositorio;
        }

        public TransacoesAppTef Obter(decimal transacao_Id) => _repositorio.Obter(transacao_Id);
    }
}
