using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface ITransacaoAppPixService
    {
        /// <summary>
        /// O pagamento da venda, ou null.
        /// </summary>
        TransacoesAppPix Obter(decimal transacao_Id);
    }
}
