using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Services
{
    public class TransacaoTefService : ITransacaoTefService
    {
        private readonly ITransacaoTefRepository _repositorio;

        public TransacaoTefService(ITransacaoTefRepository repositorio)
        {
            _repositorio = repositorio;
        }

        public TransacoesTef Obter(decimal transacao_Id) => _repositorio.Obter(transacao_Id);
    }
}
