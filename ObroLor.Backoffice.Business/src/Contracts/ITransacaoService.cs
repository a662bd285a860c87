using System;
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Contracts
{
    public interface ITransacaoService
    {
        /// <summary>
        /// A venda pelo seu Transacao_Id (com o primeiro cartão), ou null.
        /// </summary>
        TransacoesCT Obter(decimal id);

        /// <summary>
        /// Agente tipos, agentes, dispositivos, usuários e meios de pagamento vêm como ids separados
        /// por vírgula; null em qualquer filtro é "todos".
        /// </summary>
        IEnumerable<TransacoesCT> Obter(DateTime dataIni, DateTime dataFin, int? canal, string agenteTipos, string agentes, string dispositivos, string usuarios, string meiosPagamento, int? situacao, int? reembolso);

        void ReembolsarTransacao(decimal id, TransacoesTef tef, TransacoesPix pix, decimal idUsuario);
    }
}
