using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface ITransacaoAppPixRepository
    {
        /// <summary>
        /// O pagamento da venda, ou null.
        /// </summary>
        TransacoesAppPix Obter(decimal transacao_Id);
    }
}
