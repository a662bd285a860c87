using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface ITransacaoTefService
    {
        /// <summary>
        /// O pagamento da venda, ou null.
        /// </summary>
        TransacoesTef Obter(decimal transacao_Id);
    }
}
