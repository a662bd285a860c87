/*
 * Reads sales and refunds them. The repository returns one row per card of a sale, and
 * ReembolsarTransacao uses those rows both to check the sale's state and to build the partner
 * cancellation request. Only after the partner call returns does it insert a TransacoesReembolso
 * row, filling payment references from whichever of the TEF or PIX records is supplied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Business.Enums;
using ObroLor.Backoffice.Core.Exceptions;
using ObroLor.Backoffice.Integration.RecargaParceiro.Contracts;
using ObroLor.Backoffice.Integration.RecargaParceiro.Models;

namespace ObroLor.Backoffice.Business.Services
{
    public class TransacaoService : ITransacaoService
    {
        private readonly ITransacaoRepository _transacaoRepository;
        private readonly ITransacaoReembolsoRepository _reembolsoRepository;
        private readonly IRecargaParceiroAPI _recargaParceiroAPI;

        public TransacaoService(ITransacaoRepository transacaoRepository, ITransacaoReembolsoRepository reembolsoRepository, IRecargaParceiroAPI recargaParceiroAPI)
        {
            _transacaoRepository = transacaoRepository;
            _reembolsoRepository = reembolsoRepository;
            _recargaParceiroAPI = recargaParceiroAPI;
        }

        /// <summary>
        /// Of the rows for this sale, only the first card is returned; with no rows the result is
        /// null.
        /// </summary>
        public TransacoesCT Obter(decimal id) => _transacaoRepository.Obter(id).FirstOrDefault();

        /// <summary>
        /// Filter strings are passed through unchanged; canal, situacao and reembolso are nullable
        /// filters.
        /// </summary>
        public IEnumerable<TransacoesCT> Obter(DateTime dataIni, DateTime dataFin, int? canal, string agenteTipos, string agentes, string dispositivos, string usuarios, string meiosPagamento, int? situacao, int? reembolso)
            => _transacaoRepository.Obter(dataIni, dataFin, canal, agenteTipos, agentes, dispositivos, usuarios, meiosPagamento, situacao, reembolso);

        /// <summary>
        /// Cancela no parceiro as recargas dos cartões da venda e só então grava o reembolso. Uma
        /// recusa do parceiro (RecargaParceiroException) sai daqui com a mensagem dele, sem gravar nada.
        /// </summary>
        public void ReembolsarTransacao(decimal id, TransacoesTef tef, TransacoesPix pix, decimal idUsuario)
        {
            // The rows are materialized once, so the checks and the cancellation request read the
            // same data.
            var cartoes = _transacaoRepository.Obter(id).ToList();

            if (!cartoes.Any())
                throw new DomainException("Transação não encontrada!");
            // Status and refund flag are read from the first card only, so all cards of a sale are
            // assumed to share them.
            if (cartoes[0].Situacao == (short)TransacaoSituacao.Confirmada)
                throw new DomainException("Não é possível reembolsar transações confirmadas!");
            if (cartoes[0].Reembolso == (short)SimNao.Sim)
                throw new DomainException("Transação já reembolsada!");

            // Each card is sent with its own number and value, so a sale with cards of 10 and 20
            // lists both rather than a single total of 30.
            _recargaParceiroAPI.CancelarRecarga(new RecargaRequest
            {
                TransacaoId = id,
                Cartoes = cartoes.Select(t => new RecargaCartaoRequest { NumeroCT = t.NumeroCT, Valor = t.Valor })
            });

            // Either tef or pix may be null; the fields of a missing record stay null in the
            // refund row, and idUsuario records who made the refund.
            _reembolsoRepository.Incluir(new TransacoesReembolso
            {
                Transacao_Id = id,
                Usuario_Id = idUsuario,
                Autorizacao = tef?.Autorizacao,
                DataAutorizacao = tef?.DataAutorizacao,
                IdTransacao = tef?.IdTransacao,
                Instituicao = tef?.Instituicao,
                ModPagamento = tef?.ModPagamento,
                NsuHost = tef?.NsuHost,
                NsuSitef = tef?.NsuSitef,
                NumeroCartao = tef?.NumeroCartao,
                Integracao_ID = pix?.Integracao_ID,
                Tx_Id = pix?.Tx_Id
            });
        }
    }
}
