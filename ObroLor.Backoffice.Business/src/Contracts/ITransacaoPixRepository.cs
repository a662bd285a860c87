using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface ITransacaoPixRepository
    {
        /// <summary>
        /// O pagamento da venda, ou null.
        /// </summary>
        TransacoesPix Obter(decimal transacao_Id);
    }
}
