/*
 * Pulls BigPag payments for a period in fixed-size pages, maps each one to a Conciliacoes row and,
 * when asked, reconciles them against stored sales. ObterPagamentosBigPag collects every page
 * first and only then calls Concilar, so a failed page throws before any sale is reconciled.
 * Concilar writes its outcome into the Conciliado property of the same objects the caller
 * receives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Core.Exceptions;
using ObroLor.Backoffice.Integration.BigPag.Contracts;
using ObroLor.Backoffice.Integration.BigPag.Models;

namespace ObroLor.Backoffice.Business.Services
{
    public class ConciliacaoService : IConciliacaoService
    {
        /// <summary>
        /// Pagamentos pedidos por página; as páginas contam a partir de 1.
        /// </summary>
        private const int TamanhoPagina = 100;

        private readonly IBigPagAPI _bigPagAPI;
        private readonly ITransacaoRepository _transacaoRepository;

        public ConciliacaoService(IBigPagAPI bigPagAPI, ITransacaoRepository transacaoRepository)
        {
            _bigPagAPI = bigPagAPI;
            _transacaoRepository = transacaoRepository;
        }

        /// <summary>
        /// Lê página após página até vir uma incompleta. O referenceId do pagamento é o Transacao_Id
        /// da venda que ele paga.
        /// </summary>
        public IEnumerable<Conciliacoes> ObterPagamentosBigPag(DateTime inicio, DateTime fim, bool conciliar)
        {
            var pagamentos = new List<Conciliacoes>();

            // The loop has no upper bound; it ends only on a short page or an exception.
            for (var pagina = 1; ; pagina++)
            {
                var retorno = _bigPagAPI.GetTransactions(inicio, fim, pagina, TamanhoPagina);
                // A failure on any page discards the pages already read, and the provider's reason
                // is carried in the DomainException message.
                if (!retorno.isSuccess)
                    throw new DomainException("BigPag: " + retorno.failureReason);

                // A null items array counts as an empty page, which also ends the loop below.
                var itens = retorno.payload.items ?? new Transaction.Item[0];
                // Missing dates and amounts become DateTime.MinValue and 0. A referenceId that
                // does not parse as a decimal leaves Transacao_Id null, so Concilar skips that
                // payment.
                pagamentos.AddRange(itens.Select(t => new Conciliacoes
                {
                    Id = t.id,
                    DataHora = t.creationDate ?? DateTime.MinValue,
                    Status = t.status,
                    FormaPagamento = t.paymentMethod,
                    Bandeira = t.issuer,
                    Valor = t.amount ?? 0,
                    ValorLiquido = t.net ?? 0,
                    Nsu = t.nsu,
                    Autorizacao = t.authorizationCode,
                    Transacao_Id = decimal.TryParse(t.referenceId, out var transacao_Id) ? transacao_Id : (decimal?)null
                }));

                // A short page is the last one. With 100 per page, 250 payments arrive as 100, 100
                // and 50, and the loop stops after page 3. Exactly 200 payments need a third,
                // empty request before it stops.
                if (itens.Length < TamanhoPagina)
                    break;
            }

            // With conciliar false, Conciliado keeps its default on every returned row.
            if (conciliar)
                Concilar(pagamentos);

            return pagamentos;
        }

        public void Concilar(IEnumerable<Conciliacoes> pagamentos)
        {
            // Only payments with a parsed sale id are sent to the repository, one call each.
            foreach (var pagamento in pagamentos.Where(t => t.Transacao_Id.HasValue))
            {
                // Passes the sale id, the gross amount and the BigPag payment id. The repository's
                // return value becomes the payment's Conciliado flag.
                pagamento.Conciliado = _transacaoRepository.Conciliar(pagamento.Transacao_Id.Value, pagamento.Valor, pagamento.Id);
            }
        }
    }
}
