/*
 * Builds an agent's running account statement: an opening balance line, then each movement in the
 * period with a cumulative balance written onto it.
 */
using System;
using System.Collections.Generic;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Business.Services
{
    public class MovimentoService : IMovimentoService
    {
        private readonly IMovimentoRepository _repositorio;

        public MovimentoService(IMovimentoRepository repositorio)
        {
            _repositorio = repositorio;
        }

        public IEnumerable<AgenteContaCorrente> ObterContaCorrente(DateTime inicio, DateTime fim, int idAgente)
        {
            // The opening balance is computed by the repository from the period start.
            var saldo = _repositorio.ObterSaldo(inicio, idAgente);
            // The first row is synthetic, dated at inicio and carrying the opening balance.
            var extrato = new List<AgenteContaCorrente> { new AgenteContaCorrente { DataMov = inicio, Historico = "SALDO ANTERIOR", Saldo = saldo } };

            foreach (var lancamento in _repositorio.Obter(inicio, fim, idAgente))
            {
                // Running balance in the order the repository returns the rows: an opening of 100
                // with movements of +50 and -30 gives balances of 150 and 120.
                saldo += lancamento.Valor;
                lancamento.Saldo = saldo;
                extrato.Add(lancamento);
            }

            return extrato;
        }
    }
}
