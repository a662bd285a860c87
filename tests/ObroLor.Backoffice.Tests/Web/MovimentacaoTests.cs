/*
 * Tests the movement pages: cash sessions and their titles, the agent current account statement,
 * payment reconciliation and the device panel. Each test seeds rows with fixed ids by SQL. It then
 * posts filters through toolbar items and compares the grid rows from `Linhas` and the page text
 * from `Texto`, including on the report page that Imprimir leads to. Values are checked in the
 * pt-BR format the pages render, with decimal commas, "R$" and day-first dates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Xunit;

namespace ObroLor.Backoffice.Tests.Web
{
    /// <summary>
    /// Caixas, títulos, conta corrente, conciliação e painel de dispositivos. Os dados são de julho de
    /// 2024 (ids 1101xx a 1104xx); os pagamentos de 03/06/2024 vêm de stubs/BigPag/pagamentos.json.
    /// </summary>
    [Collection("Web")]
    public class MovimentacaoTests
    {
        /// <summary>
        /// Path of the page that every Imprimir leads to.
        /// </summary>
        const string Relatorio = "/Relatorios/VisualizaRelatorio.aspx";
        readonly SiteFixture site;

        public MovimentacaoTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>Células de cada linha de dados das grades, relatórios e painéis da página, unidas por "|".</summary>
        static List<string> Linhas(Pagina pagina) =>
            Regex.Matches(pagina.Html, "<tr[^>]*>(<td>(?!<input).*?)</tr>").Cast<Match>()
                .Select(m => HttpUtility.HtmlDecode(string.Join("|", Regex.Matches(m.Groups[1].Value, "<td>(.*?)</td>").Cast<Match>().Select(c => c.Groups[1].Value)))).ToList();

        /// <summary>
        /// Removes all tags and decodes entities, so the report headers can be searched as plain
        /// text.
        /// </summary>
        static string Texto(Pagina pagina) => HttpUtility.HtmlDecode(Regex.Replace(pagina.Html, "<[^>]+>", ""));

        /// <summary>Agente de id dado com pessoa e usuário (Operador nome) do mesmo id.</summary>
        void Agente(int id, string nome, int tipo) => site.Executar(
            "INSERT INTO PESSOA (IDPESSOA, NOMEPESSOA, NATUREZA) VALUES (:id, :nome, 1);" +
            " INSERT INTO RECPOS_AGENTE (AGENTE_ID, AGENTETIPO_ID, IDPESSOA, SITUACAO) VALUES (:id, :tipo, :id, 1);" +
            " INSERT INTO RECPOS_USUARIO (USUARIO_ID, NOME, ATIVO, AGENTE_ID) VALUES (:id, 'Operador ' || :nome, 1, :id)", new { id, nome, tipo });

        /// <summary>
        /// Cash sessions and titles both refuse a query without a start period, filter by type,
        /// user, agent, status and payment, and print what the current filter selects.
        /// </summary>
        [Fact]
        public void CaixasETitulosFiltramExigemInicioEImprimem()
        {
            site.Executar("INSERT INTO RECPOS_AGENTETIPO (AGENTETIPO_ID, NOME, SITUACAO) VALUES (:id, 'Tipo Caixa', 1)", new { id = 110100 });
            Agente(110101, "Caixa Um", 110100);
            Agente(110102, "Caixa Dois", 110100);
            // One closed session worth 150,50 and one open session worth 20,00 with no closing
            // date. The filters below must find one row for each element.
            site.Executar("INSERT INTO RECPOS_CAIXA (CAIXA_ID, USUARIO_ID, DATAABERTURA, DATAFECHAMENTO, VALOR, SITUACAO) VALUES (:id, :id, :abertura, :fechamento, :valor, :situacao)", new[]
            {
                new { id = 110101, abertura = new DateTime(2024, 7, 1, 8, 0, 0), fechamento = (DateTime?)new DateTime(2024, 7, 1, 18, 0, 0), valor = 150.5m, situacao = 1 },
                new { id = 110102, abertura = new DateTime(2024, 7, 2, 8, 0, 0), fechamento = (DateTime?)null, valor = 20m, situacao = 0 }
            });
            // The title of session 110101 is unpaid, and the title of 110102 was paid.
            site.Executar("INSERT INTO RECPOS_CAIXA_FCHT_TIT (CAIXA_FCHT_TIT_ID, CAIXA_ID, DATAGERACAO, DATAVENCIMENTO, VALOR, DATAPAGAMENTO) VALUES (:id, :id, :geracao, :geracao, :valor, :pagamento)", new[]
            {
                new { id = 110101, geracao = new DateTime(2024, 7, 1, 18, 0, 0), valor = 150.5m, pagamento = (DateTime?)null },
                new { id = 110102, geracao = new DateTime(2024, 7, 2, 18, 0, 0), valor = 20m, pagamento = (DateTime?)new DateTime(2024, 7, 5, 9, 0, 0) }
            });
            var navegador = site.Entrar();

            var caixas = navegador.Abrir("/Caixa");
            // An empty start date only warns.
            Assert.Equal(new[] { "Selecione uma data de inicio para consultar!" }, navegador.Clicar(caixas, "PageToolbar", "Atualizar", ("txtDataIni", "")).Alertas);
            // Filter by the whole month and by the seeded agent type id. It is reused by the
            // status filter and the reprint.
            var periodo = new[] { ("txtDataIni", "01/07/2024 00:00"), ("txtDataFin", "31/07/2024 23:59"), ("grdAgenteTipo", "110100") };
            // Lists the first cell (the id) of each row, for example "110101,110102".
            Func<Pagina, string> ids = p => string.Join(",", Linhas(p).Select(l => l.Split('|')[0]));
            Assert.Equal("110101,110102", ids(navegador.Clicar(caixas, "PageToolbar", "Atualizar", periodo)));
            // Only a start date and the first user are posted, so only that user's session
            // appears.
            Assert.Equal("110101", ids(navegador.Clicar(caixas, "PageToolbar", "Atualizar", ("txtDataIni", "01/07/2024 00:00"), ("grdAgenteUsuario", "110101"))));
            // Status "0" keeps only the open session. Its closing date cell is empty in the row
            // below.
            caixas = navegador.Clicar(caixas, "PageToolbar", "Atualizar", periodo.Append(("ddlStatus", "0")).ToArray());
            Assert.Equal("110102|Tipo Caixa|Caixa Dois|Operador Caixa Dois|02/07/2024 08:00||R$ 20,00|0", Linhas(caixas).Single());

            // Imprimir uses the current filter and lands on the report page.
            var relatorio = navegador.Clicar(caixas, "PageToolbar", "Imprimir");
            Assert.Equal(Relatorio, relatorio.Url.AbsolutePath);
            var texto = Texto(relatorio);
            Assert.Contains("Sessões de Caixas", texto);
            Assert.Contains("Usuário: Usuario web", texto);
            Assert.Contains("Tipo(s) Agente: Tipo Caixa", texto);
            Assert.Contains("Status: Aberto", texto);
            // The total covers only the open session.
            Assert.Contains("Total: R$ 20,00", texto);
            Assert.Equal("110102|Tipo Caixa|Caixa Dois|Operador Caixa Dois|02/07/2024 08:00||R$ 20,00|0", Linhas(relatorio).Single());
            // Filtro mudado sem Atualizar: o relatório traz o que o filtro do cabeçalho pede.
            relatorio = navegador.Clicar(caixas, "PageToolbar", "Imprimir", ("ddlStatus", ""));
            // With the status filter cleared, both sessions are printed.
            Assert.Contains("Status: Todos", Texto(relatorio));
            Assert.Equal(2, Linhas(relatorio).Count);

            var titulos = navegador.Abrir("/Titulo");
            // Neither a generation nor a due period is posted, so the query is refused.
            Assert.Equal(new[] { "Selecione pelo menos 1 periodo, de geração ou vencimento!" }, navegador.Clicar(titulos, "PageToolbar", "Atualizar").Alertas);
            // Both agents are posted as one comma-separated value.
            var geracao = new[] { ("txtDataGerIni", "01/07/2024 00:00"), ("grdAgente", "110101,110102") };
            Assert.Equal("110101,110102", ids(navegador.Clicar(titulos, "PageToolbar", "Atualizar", geracao)));
            // Payment filter "1" keeps only the paid title (110102).
            titulos = navegador.Clicar(titulos, "PageToolbar", "Atualizar", geracao.Append(("ddlPago", "1")).ToArray());
            Assert.Equal("110102", ids(titulos));
            // O navegador de teste posta só uma das caixas marcadas de um mesmo nome: a escolha vai de novo.
            texto = Texto(navegador.Clicar(titulos, "PageToolbar", "Imprimir", geracao[1]));
            Assert.Contains("Títulos/Boletos de Caixas", texto);
            Assert.Contains("Agente(s): Caixa Um, Caixa Dois", texto);
            Assert.Contains("Status de Pagamento: Pagos", texto);
            Assert.Contains("Total: R$ 20,00", texto);
            // With the payment filter cleared, both titles are printed: 150,50 + 20,00 = 170,50.
            texto = Texto(navegador.Clicar(titulos, "PageToolbar", "Imprimir", geracao[1], ("ddlPago", "")));
            Assert.Contains("Status de Pagamento: Não Pago/Pago", texto);
            Assert.Contains("Total: R$ 170,50", texto);
        }

        [Fact]
        public void ContaCorrenteExigeInicioEAgenteImprimeEVolta()
        {
            site.Executar("INSERT INTO RECPOS_AGENTETIPO (AGENTETIPO_ID, NOME, SITUACAO) VALUES (:id, 'Tipo Conta', 1)", new { id = 110200 });
            Agente(110201, "Conta Corrente", 110200);
            // The first movement falls before the queried period, so it only feeds the opening
            // balance.
            site.Executar("INSERT INTO RECPOS_AGENTE_MOV (MOV_ID, AGENTE_ID, DATAMOV, HISTORICO, VALOR) VALUES (:id, 110201, :data, :historico, :valor)", new[]
            {
                new { id = 110201, data = new DateTime(2024, 6, 30, 10, 0, 0), historico = "Crédito", valor = 100m },
                new { id = 110202, data = new DateTime(2024, 7, 1, 10, 0, 0), historico = "Venda", valor = -30m },
                new { id = 110203, data = new DateTime(2024, 7, 2, 10, 0, 0), historico = "Pagamento", valor = 50m }
            });
            var navegador = site.Entrar();

            var pagina = navegador.Abrir("/Movimento");
            // Without a start date, the alert comes first even when an agent is given.
            Assert.Equal(new[] { "Selecione uma data de inicio para consultar!" }, navegador.Clicar(pagina, "PageToolbar", "Atualizar", ("txtDataIni", ""), ("grdAgente", "110201")).Alertas);
            // With a start date but no agent, the agent alert follows.
            Assert.Equal(new[] { "Selecione um agente para consultar!" }, navegador.Clicar(pagina, "PageToolbar", "Atualizar", ("txtDataIni", "01/07/2024 00:00")).Alertas);
            pagina = navegador.Clicar(pagina, "PageToolbar", "Atualizar", ("txtDataIni", "01/07/2024 00:00"), ("txtDataFin", "31/07/2024 23:59"), ("grdAgente", "110201"));
            // The opening balance row carries the earlier 100,00. The running balance then goes
            // 100 - 30 = 70 and 70 + 50 = 120.
            var extrato = new[] { "01/07/2024 00:00|SALDO ANTERIOR|R$ 0,00|R$ 100,00", "01/07/2024 10:00|Venda|-R$ 30,00|R$ 70,00", "02/07/2024 10:00|Pagamento|R$ 50,00|R$ 120,00" };
            Assert.Equal(extrato, Linhas(pagina));

            var relatorio = navegador.Clicar(pagina, "PageToolbar", "Imprimir");
            var texto = Texto(relatorio);
            Assert.Contains("Conta Corrente do Agente", texto);
            // The report shows the period with seconds, unlike the filter fields.
            Assert.Contains("Período: 01/07/2024 00:00:00 Até: 31/07/2024 23:59:00", texto);
            Assert.Contains("Saldo final: R$ 120,00", texto);
            Assert.Equal(extrato, Linhas(relatorio));

            // Voltar on the report returns to /Movimento with the same statement, so the filter
            // survives the round trip.
            pagina = navegador.Clicar(relatorio, "PageToolbar", "Voltar");
            Assert.Equal("/Movimento", pagina.Url.AbsolutePath);
            Assert.Equal(extrato, Linhas(pagina));
        }

        [Fact]
        public void ConciliacaoLeTodasAsPaginasConciliaPeloValorEImprime()
        {
            // O pagamento b7c1e9a0-0001 (25,00) paga a venda 910001; o 0002 (40,00) a 910002, que vale 35,00.
            site.Executar("INSERT INTO RECPOS_TRANSACAO (TRANSACAO_ID, DATATRANSACAO, CANAL, MEIOPAGAMENTO, SITUACAO) VALUES (:id, :data, 1, 0, 1);" +
                " INSERT INTO RECPOS_TRANSACAO_CT (TRANSACAO_CT_ID, TRANSACAO_ID, NUMEROCT, VALOR) VALUES (:id, :id, '1', :valor)", new[]
            {
                new { id = 910001, data = new DateTime(2024, 6, 3, 8, 0, 0), valor = 25m },
                new { id = 910002, data = new DateTime(2024, 6, 3, 8, 1, 0), valor = 35m }
            });
            var navegador = site.Entrar();

            var pagina = navegador.Abrir("/Conciliacao");
            // Conciliar before any payments have been fetched only warns.
            Assert.Equal(new[] { "Nenhum pagamento foi obtido para ser conciliado!" }, navegador.Clicar(pagina, "PageToolbar", "Conciliar").Alertas);
            // Pagamentos fetches the payments for the date range. The row count shows that every
            // page of results was read.
            pagina = navegador.Clicar(pagina, "PageToolbar", "Pagamentos", ("txtDataIni", "03/06/2024 00:00"), ("txtDataFin", "03/06/2024 23:59"));
            Assert.Equal(101, Linhas(pagina).Count);

            // Conciliation matches sales by value. The first row therefore ends with the matched
            // transaction id and True, and only 910001 receives a payment id.
            pagina = navegador.Clicar(pagina, "PageToolbar", "Conciliar");
            Assert.Equal(new[] { "Conciliação realizada com sucesso!" }, pagina.Alertas);
            Assert.EndsWith("|910001|True", Linhas(pagina)[0]);
            Assert.Equal(new[] { "b7c1e9a0-0001", null }, site.Consultar<string>("SELECT PAGAMENTO_ID FROM RECPOS_TRANSACAO WHERE TRANSACAO_ID IN (910001, 910002) ORDER BY TRANSACAO_ID"));

            var relatorio = navegador.Clicar(pagina, "PageToolbar", "Imprimir");
            var texto = Texto(relatorio);
            Assert.Contains("Conciliação de Pagamentos", texto);
            Assert.Contains("Período: 03/06/2024 00:00:00 Até: 03/06/2024 23:59:00", texto);
            // The printed total sums all the fetched payments, and the report lists the same
            // number of rows.
            Assert.Contains("Total: R$ 1.055,00", texto);
            Assert.Equal(101, Linhas(relatorio).Count);
        }

        [Fact]
        public void PainelDeDispositivosAtualizaDepoisDoIntervalo()
        {
            // A device with no transactions yet.
            site.Executar("INSERT INTO RECPOS_DISPOSITIVO (DISPOSITIVO_ID, TIPODISP, DESCRICAO, SERIAL, SITUACAO) VALUES (:id, 1, 'POS Painel', 'SER-110401', 1)", new { id = 110401 });
            var navegador = site.Entrar();
            var pagina = navegador.Abrir("/DashboardDispositivos");
            // Started just after the panel is opened, so the wait below can subtract the time
            // already spent.
            var relogio = Stopwatch.StartNew();
            // Picks the seeded device's row out of all the panel rows.
            Func<Pagina, string> painel = p => Linhas(p).Single(l => l.StartsWith("110401|"));
            // With no transactions, the last-use cell is empty and both counters are 0.
            Assert.Equal("110401|POS Painel|SER-110401||0|0", painel(pagina));

            var hoje = DateTime.Now;
            // One transaction of 12 on this device, dated now.
            site.Executar("INSERT INTO RECPOS_TRANSACAO (TRANSACAO_ID, DATATRANSACAO, CANAL, DISPOSITIVO_ID, MEIOPAGAMENTO, SITUACAO) VALUES (:id, :hoje, 1, :id, 0, 1);" +
                " INSERT INTO RECPOS_TRANSACAO_CT (TRANSACAO_CT_ID, TRANSACAO_ID, NUMEROCT, VALOR) VALUES (:id, :id, '1', 12)", new { id = 110401, hoje });
            // A timer postback right away still shows the old values, because the panel does not
            // refresh before its interval has passed.
            Assert.Equal("110401|POS Painel|SER-110401||0|0", painel(navegador.Postback(pagina, "ASPxTimer1", "")));

            // Reads the timer's interval in milliseconds from the page's timer script.
            var intervalo = int.Parse(Regex.Match(pagina.Html, @"__doPostBack\('ASPxTimer1',''\)\},(\d+)\)").Groups[1].Value);
            // Waits out the rest of the interval plus 500 ms. For example, an interval of 5000
            // with 1200 already elapsed sleeps 4300. `Math.Max` keeps the argument from going
            // negative, because -1 would make `Thread.Sleep` wait forever and other negative
            // values would throw.
            Thread.Sleep(Math.Max(0, intervalo - (int)relogio.ElapsedMilliseconds + 500));
            // After the interval, the panel shows the transaction's time to the second, a count of
            // 1 and a value of 12.
            Assert.Equal("110401|POS Painel|SER-110401|" + hoje.ToString("dd/MM/yyyy HH:mm:ss") + "|1|12", painel(navegador.Postback(pagina, "ASPxTimer1", "")));
        }
    }
}
