using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface ITransacaoReembolsoRepository
    {
        /// <summary>
        /// Grava o reembolso e marca a venda como reembolsada, juntos.
        /// </summary>
        void Incluir(TransacoesReembolso reembolso);
    }
}
