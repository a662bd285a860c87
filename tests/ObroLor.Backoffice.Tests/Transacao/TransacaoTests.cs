/*
 * Tests for the sales, refund, conciliation, cash-register, bill, current-account and dashboard
 * services, run against the PostgreSQL database of the shared "Banco" fixture. The constructor
 * seeds every 3xxx row that the tests read. Most tests build a service over real repositories and
 * check the rows it returns. Two fakes replace the recharge partner and the BigPag payment API,
 * and they record what the services send them. Some tests write to the database: the refund test
 * records 3101 as refunded, and the conciliation test stores a payment id on 3001.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Npgsql;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Business.Services;
using ObroLor.Backoffice.Core.Exceptions;
using ObroLor.Backoffice.Data.Repository;
using ObroLor.Backoffice.Integration.BigPag.Contracts;
using ObroLor.Backoffice.Integration.BigPag.Models;
using ObroLor.Backoffice.Integration.RecargaParceiro.Contracts;
using ObroLor.Backoffice.Integration.RecargaParceiro.Exceptions;
using ObroLor.Backoffice.Integration.RecargaParceiro.Models;
using Xunit;

namespace ObroLor.Backoffice.Tests.Transacao
{
    /// <summary>
    /// Vendas, reembolso, conciliação, caixas, títulos, conta corrente e painel sobre dados 3xxx
    /// inseridos uma vez. Vendas de março/2024 para os filtros, de abril para os reembolsos.
    /// </summary>
    [Collection("Banco")]
    public class TransacaoTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so the constructor runs every time. This
        /// static flag lets only the first instance in the process insert the seed rows, because a
        /// second insert would collide on the fixed ids.
        /// </summary>
        private static bool _inserido;
        private readonly BancoFixture _banco;

        public TransacaoTests(BancoFixture banco)
        {
            _banco = banco;
            if (_inserido) return;
            _inserido = true;
            // Today's date puts transactions 3201 and 3202 a few seconds after midnight of the
            // current day, where the dashboard test looks for them.
            var hoje = DateTime.Today.ToString("yyyy-MM-dd");
            // Seed data: in March, 3001 is confirmed (SITUACAO 1) with card lines of 10 and 20,
            // 3002 has one line of 15, and 3003 is on channel 2 with REEMBOLSO 1. The unconfirmed
            // April sales 3101 and 3102 are the refund targets. Device 3002 gets a confirmed sale
            // today (3201) and an unconfirmed one (3202). The insert also adds cash registers,
            // bills and current-account movements.
            banco.Executar(@"
INSERT INTO PESSOA VALUES (3001, 'AGENTE UM', 2), (3002, 'AGENTE DOIS', 2);
INSERT INTO RECPOS_AGENTETIPO VALUES (3001, 'LOTERICA', 1), (3002, 'BANCA', 1);
INSERT INTO RECPOS_AGENTE (AGENTE_ID, AGENTETIPO_ID, IDPESSOA, SITUACAO) VALUES (3001, 3001, 3001, 1), (3002, 3002, 3002, 1);
INSERT INTO RECPOS_USUARIO (USUARIO_ID, NOME, ATIVO, AGENTE_ID) VALUES (3001, 'OPERADOR UM', 1, 3001), (3002, 'OPERADOR DOIS', 1, 3002);
INSERT INTO RECPOS_DISPOSITIVO (DISPOSITIVO_ID, TIPODISP, DESCRICAO, SERIAL, SITUACAO) VALUES (3001, 1, 'POS UM', 'S1', 1), (3002, 1, 'POS DOIS', 'S2', 1);
INSERT INTO USUARIO (IDUSUARIO, LOGIN, SENHA, NOMECOMPLETO, SITUACAO, ALTSENHAPRXLOGIN) VALUES (3001, 'h3', 'X', 'BACKOFFICE', 1, 0);
INSERT INTO RECPOS_TRANSACAO (TRANSACAO_ID, DATATRANSACAO, CANAL, USUARIO_ID, DISPOSITIVO_ID, MEIOPAGAMENTO, VALPIX, VALCRED, SITUACAO, REEMBOLSO) VALUES
 (3001, '2024-03-10 08:00', 1, 3001, 3001, 1, 0, 30, 1, 0), (3002, '2024-03-10 10:00', 1, 3002, 3002, 0, 15, 0, 0, 0),
 (3003, '2024-03-10 14:00', 2, NULL, NULL, 2, 0, 25, 0, 1), (3101, '2024-04-01 08:00', 1, 3001, 3001, 1, 0, 30, 0, 0),
 (3102, '2024-04-01 09:00', 1, 3001, 3001, 1, 0, 5, 0, 0), (3201, '" + hoje + @" 00:00:01', 1, 3001, 3002, 0, 8, 0, 1, 0),
 (3202, '" + hoje + @" 00:00:02', 1, 3001, 3002, 0, 9, 0, 0, 0);
INSERT INTO RECPOS_TRANSACAO_CT VALUES (30011, 3001, '1.111-1', 10), (30012, 3001, '2.222-2', 20), (30021, 3002, '3.333-3', 15),
 (30031, 3003, '4.444-4', 25), (31011, 3101, '5.555-5', 12), (31012, 3101, '6.666-6', 18), (31021, 3102, '7.777-7', 5),
 (32011, 3201, '8.888-8', 8), (32021, 3202, '9.999-9', 9);
INSERT INTO RECPOS_TRANSACAO_TEF (TRANSACAO_TEF_ID, TRANSACAO_ID, AUTORIZACAO, NSUHOST) VALUES (3001, 3001, 'A1', 'N1');
INSERT INTO RECPOS_ATMTRANSACAO_PIX VALUES (3002, 3002, 'I2', 'TX2');
INSERT INTO RECPOS_RECARGA_TEF (TRANSACAO_ID, AUTORIZACAO) VALUES (3003, 'A3');
INSERT INTO RECPOS_RECARGA_PIX VALUES (3003, 3003, 'I3', 'TX3');
INSERT INTO RECPOS_CAIXA VALUES (3001, 3001, '2024-03-10 08:00', '2024-03-10 18:00', 100, 1), (3002, 3002, '2024-03-10 09:00', NULL, 0, 0),
 (3003, 3001, '2024-05-01 08:00', NULL, 0, 0);
INSERT INTO RECPOS_CAIXA_FCHT_TIT VALUES (30011, 3001, '2024-03-10 18:00', '2020-01-10', 60, '2020-01-09'),
 (30012, 3001, '2024-03-10 18:00', '2020-01-10', 40, NULL), (30013, 3002, '2024-03-11 18:00', '2099-01-01', 70, NULL);
INSERT INTO RECPOS_AGENTE_MOV VALUES (3001, 3001, '2024-02-01', 'BOLETO PAGO', 100), (3002, 3001, '2024-03-05', 'VENDAS', -30),
 (3003, 3001, '2024-03-20', 'BOLETO PAGO', 50), (3004, 3001, '2024-04-10', 'VENDAS', -5), (3005, 3002, '2024-03-06', 'VENDAS', -1);");
        }

        /// <summary>
        /// Opens a fresh connection for each call. QuerySingle throws unless the SQL returns
        /// exactly one row.
        /// </summary>
        private T Consultar<T>(string sql)
        {
            using (var conexao = new NpgsqlConnection(_banco.ConnectionString))
                return conexao.QuerySingle<T>(sql);
        }

        /// <summary>
        /// The partner is null by default, which is enough for tests that never reach the
        /// cancellation call.
        /// </summary>
        private static TransacaoService Servico(IRecargaParceiroAPI parceiro = null)
        {
            return new TransacaoService(new TransacaoRepository(), new TransacaoReembolsoRepository(), parceiro);
        }

        [Fact]
        public void Filtros_restringem_as_vendas()
        {
            var inicio = new DateTime(2024, 3, 1);
            var fim = new DateTime(2024, 3, 31, 23, 59, 59);
            // Joins the card-line ids in the order the service returns them, so each assertion
            // checks both the filter and the ordering.
            Func<IEnumerable<TransacoesCT>, string> ids = l => string.Join(",", l.Select(t => t.Transacao_Ct_Id));
            var servico = Servico();

            // With every filter null, only the four card lines of the March sales remain; the
            // April and current-day sales fall outside the dates.
            var todas = servico.Obter(inicio, fim, null, null, null, null, null, null, null, null).ToList();
            Assert.Equal("30011,30012,30021,30031", ids(todas));
            Assert.Equal("AGENTE UM", todas[0].Agente);
            // todas[3] is 30031, the line of 3003, which was seeded with CANAL 2.
            Assert.Equal(Business.Enums.Canal.App_2, todas[3].Canal);
            // The window from 09:00 to 13:00 on 10 March keeps only 3002 (10:00) and drops 3001
            // (08:00) and 3003 (14:00), so the filter compares full timestamps and not just dates.
            Assert.Equal("30021", ids(servico.Obter(new DateTime(2024, 3, 10, 9, 0, 0), new DateTime(2024, 3, 10, 13, 0, 0), null, null, null, null, null, null, null, null)));
            Assert.Equal("30031", ids(servico.Obter(inicio, fim, 2, null, null, null, null, null, null, null)));
            // Positions four to seven take ids as text, and each one keeps only the lines of the
            // seeded row with that id.
            Assert.Equal("30021", ids(servico.Obter(inicio, fim, null, "3002", null, null, null, null, null, null)));
            Assert.Equal("30011,30012", ids(servico.Obter(inicio, fim, null, null, "3001", null, null, null, null, null)));
            Assert.Equal("30021", ids(servico.Obter(inicio, fim, null, null, null, "3002", null, null, null, null)));
            Assert.Equal("30011,30012", ids(servico.Obter(inicio, fim, null, null, null, null, "3001", null, null, null)));
            // This comma-separated list selects two codes at once, returning the lines of both
            // 3002 and 3003.
            Assert.Equal("30021,30031", ids(servico.Obter(inicio, fim, null, null, null, null, null, "0,2", null, null)));
            Assert.Equal("30011,30012", ids(servico.Obter(inicio, fim, null, null, null, null, null, null, 1, null)));
            Assert.Equal("30031", ids(servico.Obter(inicio, fim, null, null, null, null, null, null, null, 1)));
        }

        [Fact]
        public void Pagamentos_da_venda_no_pos_e_no_aplicativo()
        {
            // Each payment service reads its own table. Asking the TEF service for 3002, which has
            // only a PIX row, returns null instead of throwing.
            Assert.Equal("N1", new TransacaoTefService(new TransacaoTefRepository()).Obter(3001).NsuHost);
            Assert.Equal("TX2", new TransacaoPixService(new TransacaoPixRepository()).Obter(3002).Tx_Id);
            Assert.Equal("A3", new TransacaoAppTefService(new TransacaoAppTefRepository()).Obter(3003).Autorizacao);
            Assert.Equal("TX3", new TransacaoAppPixService(new TransacaoAppPixRepository()).Obter(3003).Tx_Id);
            Assert.Null(new TransacaoTefService(new TransacaoTefRepository()).Obter(3002));
        }

        [Fact]
        public void Reembolso_cancela_no_parceiro_e_grava()
        {
            var parceiro = new ParceiroFalso();
            var tef = new TransacoesTef { Autorizacao = "EST1", DataAutorizacao = new DateTime(2024, 4, 2), NsuHost = "N9", Instituicao = "VISA" };

            // Refunds 3101 by card as user 3001, with no PIX data.
            Servico(parceiro).ReembolsarTransacao(3101, tef, null, 3001);

            // The partner receives the transaction id together with every card line and its value,
            // in seeded order.
            Assert.Equal(3101m, parceiro.Cancelada.TransacaoId);
            Assert.Equal("5.555-5=12,6.666-6=18", string.Join(",", parceiro.Cancelada.Cartoes.Select(c => c.NumeroCT + "=" + c.Valor)));
            Assert.Equal("3001 EST1 N9 VISA", Consultar<string>("SELECT USUARIO_ID || ' ' || AUTORIZACAO || ' ' || NSUHOST || ' ' || INSTITUICAO FROM RECPOS_TRANSACAO_REEMBOLSO WHERE TRANSACAO_ID = 3101"));
            Assert.Equal(1, Servico().Obter(3101).Reembolso);
            // A second refund of the same transaction is refused once REEMBOLSO is 1, before the
            // partner is called again.
            Assert.Equal("Transação já reembolsada!", Assert.Throws<DomainException>(() => Servico(parceiro).ReembolsarTransacao(3101, tef, null, 3001)).Message);
        }

        [Fact]
        public void Reembolso_recusado_nao_grava_nada()
        {
            // A refusal from the partner reaches the caller as the partner's own exception with
            // its message.
            var recusa = Assert.Throws<RecargaParceiroException>(() => Servico(new ParceiroFalso { Recusar = true }).ReembolsarTransacao(3102, null, new TransacoesPix { Tx_Id = "T" }, 3001));
            Assert.Equal("UUid com situação inválida para esse método", recusa.Message);
            // 3001 is confirmed, so the service refuses it with a domain error even though this
            // partner would accept.
            Assert.Equal("Não é possível reembolsar transações confirmadas!", Assert.Throws<DomainException>(() => Servico(new ParceiroFalso()).ReembolsarTransacao(3001, null, null, 3001)).Message);

            // COUNT returns bigint, which is why the value is read as long. Zero rows shows that
            // neither failure left a refund record.
            Assert.Equal(0L, Consultar<long>("SELECT COUNT(*) FROM RECPOS_TRANSACAO_REEMBOLSO WHERE TRANSACAO_ID IN (3001, 3102)"));
            Assert.Equal(0, Servico().Obter(3102).Reembolso);
        }

        [Fact]
        public void Conciliacao_le_todas_as_paginas_e_concilia_pelo_valor()
        {
            var bigPag = new BigPagFalso();
            // The fake serves the same 150 items sliced by page. A request log of [1, 2] and a
            // total of 150 show that the service keeps requesting pages and gathers all of them.
            var pagamentos = new ConciliacaoService(bigPag, new TransacaoRepository()).ObterPagamentosBigPag(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), true).ToList();

            Assert.Equal(new[] { 1, 2 }, bigPag.Paginas);
            Assert.Equal(150, pagamentos.Count);
            // Only P1 is conciliated, because it references 3001 with amount 30, equal to that
            // sale's VALCRED. P2 references 3002 but has amount 99 instead of 15.
            Assert.Equal(new[] { "P1" }, pagamentos.Where(t => t.Conciliado).Select(t => t.Id));
            // pagamentos[1] is P2. It still carries 3002 from its referenceId even though it is
            // not conciliated.
            Assert.Equal(3002m, pagamentos[1].Transacao_Id);
            // The conciliation writes the payment id only on the matched sale, so P1 is the only
            // PAGAMENTO_ID in the table.
            Assert.Equal("P1", Consultar<string>("SELECT STRING_AGG(PAGAMENTO_ID, ',') FROM RECPOS_TRANSACAO WHERE PAGAMENTO_ID IS NOT NULL"));
        }

        [Fact]
        public void Conta_corrente_comeca_no_saldo_anterior_e_acumula()
        {
            // Agent 3001 in March: the February movement of 100 becomes the opening balance with
            // value 0. Then −30 on 5 March gives 70 and +50 on 20 March gives 120. The April
            // movement and agent 3002's movement are left out.
            var extrato = new MovimentoService(new MovimentoRepository()).ObterContaCorrente(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31, 23, 59, 59), 3001).ToList();

            Assert.Equal("SALDO ANTERIOR", extrato[0].Historico);
            Assert.Equal(new[] { 100m, 70m, 120m }, extrato.Select(t => t.Saldo));
            Assert.Equal(new[] { 0m, -30m, 50m }, extrato.Select(t => t.Valor));
        }

        [Fact]
        public void Caixas_e_titulos_pelos_filtros()
        {
            var caixas = new CaixaService(new CaixaRepository());
            var inicio = new DateTime(2024, 3, 1);
            var fim = new DateTime(2024, 3, 31);
            Func<IEnumerable<Caixas>, string> ids = l => string.Join(",", l.Select(t => t.Caixa_Id));
            // Registers 3001 and 3002 open in March; 3003 opens in May and is excluded. Each later
            // string position keeps the one register with the matching seeded id.
            Assert.Equal("3001,3002", ids(caixas.Obter(inicio, fim, null, null, null, null)));
            Assert.Equal("3001", ids(caixas.Obter(inicio, fim, "3001", null, null, null)));
            Assert.Equal("3002", ids(caixas.Obter(inicio, fim, null, "3002", null, null)));
            Assert.Equal("3001", ids(caixas.Obter(inicio, fim, null, null, "3001", null)));
            // The final 0 matches register 3002, the only March register seeded with 0 in its last
            // column.
            Assert.Equal("3002", ids(caixas.Obter(inicio, fim, null, null, null, 0)));

            var titulos = new CaixaTituloService(new CaixaTituloRepository());
            // Only the due-date start and the paid, overdue and agent filters vary. The first date
            // pair spans everything up to the end of March, which covers all three bills.
            Func<DateTime, int?, int?, string, string> tit = (vencIni, pago, vencido, agentes) =>
                string.Join(",", titulos.Obter(DateTime.MinValue, fim, vencIni, DateTime.MaxValue, null, agentes, pago, vencido).Select(t => t.Caixa_Fcht_Tit_Id));
            // Seed: 30011 was due in 2020 and paid the day before; 30012 was due in 2020 and never
            // paid; 30013 is due in 2099 and belongs to register 3002.
            Assert.Equal("30011,30012,30013", tit(DateTime.MinValue, null, null, null));
            Assert.Equal("30011", tit(DateTime.MinValue, 1, null, null));
            Assert.Equal("30012,30013", tit(DateTime.MinValue, 0, null, null));
            // Overdue means past due and unpaid, so 30011 is excluded because it has a payment
            // date even though its due date has passed.
            Assert.Equal("30012", tit(DateTime.MinValue, null, 1, null));
            Assert.Equal("30011,30013", tit(DateTime.MinValue, null, 0, null));
            Assert.Equal("30013", tit(DateTime.MinValue, null, null, "3002"));
            // A due-date start of 2050 leaves only the bill due in 2099.
            Assert.Equal("30013", tit(new DateTime(2050, 1, 1), null, null, null));
        }

        [Fact]
        public void Painel_mostra_as_vendas_confirmadas_de_hoje_por_dispositivo()
        {
            // Device 3002 counts only the confirmed 3201 (1 sale, value 8), yet its last
            // transaction is the unconfirmed 3202 at 00:00:02. Device 3001 has no sale today, so
            // it shows 0 and 0 while its last transaction is still 3102 from April.
            var dados = new DashboardService(new DashboardRepository()).DadosDispositivos().ToList();

            var pos2 = dados.Single(t => t.Dispositivo_Id == 3002);
            Assert.Equal((1, 8m, DateTime.Today.AddSeconds(2)), (pos2.Quantidade, pos2.Valor, pos2.UltimaTransacao.Value));
            var pos1 = dados.Single(t => t.Dispositivo_Id == 3001);
            Assert.Equal((0, 0m, new DateTime(2024, 4, 1, 9, 0, 0)), (pos1.Quantidade, pos1.Valor, pos1.UltimaTransacao.Value));
        }

        /// <summary>
        /// Records the request passed to CancelarRecarga. With Recusar set, it throws partner error
        /// 16 before recording anything. Its other methods throw, so any call to them fails the
        /// test.
        /// </summary>
        private class ParceiroFalso : IRecargaParceiroAPI
        {
            public bool Recusar;
            public RecargaRequest Cancelada;

            public void CancelarRecarga(RecargaRequest recarga)
            {
                if (Recusar) throw new RecargaParceiroException(16, "UUid com situação inválida para esse método");
                Cancelada = recarga;
            }

            public void ConfirmarRecarga(RecargaRequest recarga) => throw new NotSupportedException();

            public void RealizarRecarga(RecargaRequest recarga) => throw new NotSupportedException();
        }

        /// <summary>
        /// 150 pagamentos: P1 paga a venda 3001 pelo valor certo (30), P2 a 3002 com valor errado.
        /// </summary>
        private class BigPagFalso : IBigPagAPI
        {
            /// <summary>
            /// The page indexes in the order they were requested.
            /// </summary>
            public List<int> Paginas = new List<int>();

            public Transaction GetTransactions(DateTime startDate, DateTime endDate, int pageIndex, int pageSize)
            {
                Paginas.Add(pageIndex);
                // Rebuilt on each call: P1 refers to 3001 with 30, P2 refers to 3002 with 99, and
                // the remaining 148 have no reference.
                var itens = Enumerable.Range(1, 150).Select(n => new Transaction.Item
                {
                    id = "P" + n,
                    amount = n == 1 ? 30 : 99,
                    referenceId = n == 1 ? "3001" : n == 2 ? "3002" : null,
                    creationDate = startDate
                });
                // Pages start at 1. For example, with a page size of 100, page 2 skips 100 items
                // and returns P101 to P150; any page past the end returns an empty array.
                return new Transaction { isSuccess = true, payload = new Transaction.Payload { items = itens.Skip((pageIndex - 1) * pageSize).Take(pageSize).ToArray() } };
            }
        }
    }
}
