using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface ITransacaoAppTefRepository
    {
        /// <summary>
        /// O pagamento da venda, ou null.
        /// </summary>
        TransacoesAppTef Obter(decimal transacao_Id);
    }
}
