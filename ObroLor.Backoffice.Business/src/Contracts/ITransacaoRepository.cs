using System;
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface ITransacaoRepository
    {
        /// <summary>
        /// Os cartões recarregados pela venda, um por linha.
        /// </summary>
        IEnumerable<TransacoesCT> Obter(decimal transacao_Id);

        IEnumerable<TransacoesCT> Obter(DateTime dataIni, DateTime dataFin, int? canal, string agenteTipos, string agentes, string dispositivos, string usuarios, string meiosPagamento, int? situacao, int? reembolso);

        /// <summary>
        /// Grava o pagamento na venda quando o valor dela é o pago; diz se gravou.
        /// </summary>
        bool Conciliar(decimal transacao_Id, decimal valor, string pagamento_Id);
    }
}
