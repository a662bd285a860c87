using System;
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface IConciliacaoService
    {
        /// <summary>
        /// Todos os pagamentos do BigPag no período; com conciliar, já os concilia.
        /// </summary>
        IEnumerable<Conciliacoes> ObterPagamentosBigPag(DateTime inicio, DateTime fim, bool conciliar);

        /// <summary>
        /// Marca em cada pagamento se a venda dele foi achada com o mesmo valor, e grava o pagamento
        /// nessa venda.
        /// </summary>
        void Concilar(IEnumerable<Conciliacoes> pagamentos);
    }
}
