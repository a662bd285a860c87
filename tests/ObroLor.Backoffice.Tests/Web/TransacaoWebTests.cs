/*
 * Seeds one day of sales for the search, TEF/PIX and print tests and a second day for the refund
 * tests, then drives the transactions page through a signed-in Navegador. Pesquisar reopens the
 * page and clicks the toolbar's Atualizar over the whole day, so each check starts from a fresh
 * list whose grid rows later clicks pick by index. Realizar posts a SOAP request straight to the
 * partner address found in Web.config, so a refund can be saved against a UUID the partner knows.
 * Refund results are read back with the fixture's database helpers.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using ObroLor.Backoffice.Core.Extension;
using Xunit;

namespace ObroLor.Backoffice.Tests.Web
{
    /// <summary>
    /// Consulta de transações, TEF/PIX, impressão e reembolso pelo site. Vendas de 10/07/2019 para a
    /// consulta (linhas: 7101 dois cartões, 7102, 7103, 7104, 7105) e de 11/07/2019 para os reembolsos.
    /// </summary>
    [Collection("Web")]
    public class TransacaoWebTests
    {
        /// <summary>
        /// Each test gets a new instance, so this static flag limits the seed insert to the first
        /// constructor in the process; a second insert would repeat the fixed keys.
        /// </summary>
        static bool _inserido;
        readonly SiteFixture _site;
        readonly Navegador _navegador;

        public TransacaoWebTests(SiteFixture site)
        {
            _site = site;
            // Signs in before the seed check so every test, not only the first, has its own
            // session.
            _navegador = site.Entrar();
            if (_inserido) return;
            _inserido = true;
            site.Executar(@"
INSERT INTO PESSOA VALUES (7101, 'AGENTE TWEB', 2), (7102, 'OUTRO TWEB', 2);
INSERT INTO RECPOS_AGENTETIPO VALUES (7101, 'TIPO TWEB', 1), (7102, 'TIPO2 TWEB', 1);
INSERT INTO RECPOS_AGENTE (AGENTE_ID, AGENTETIPO_ID, IDPESSOA, SITUACAO) VALUES (7101, 7101, 7101, 1), (7102, 7102, 7102, 1);
INSERT INTO RECPOS_USUARIO (USUARIO_ID, NOME, ATIVO, AGENTE_ID) VALUES (7101, 'OPERADOR TWEB', 1, 7101), (7102, 'OPERADOR2 TWEB', 1, 7102);
INSERT INTO RECPOS_DISPOSITIVO (DISPOSITIVO_ID, TIPODISP, DESCRICAO, SERIAL, SITUACAO) VALUES (7101, 1, 'POS TWEB', 'T1', 1), (7102, 1, 'POS2 TWEB', 'T2', 1);
INSERT INTO RECPOS_TRANSACAO (TRANSACAO_ID, DATATRANSACAO, CANAL, USUARIO_ID, DISPOSITIVO_ID, MEIOPAGAMENTO, VALPIX, VALCRED, SITUACAO, REEMBOLSO) VALUES
 (7101, '2019-07-10 08:00', 1, 7101, 7101, 1, 0, 30, 0, 0), (7102, '2019-07-10 09:00', 1, 7102, 7102, 3, 15, 0, 0, 0),
 (7103, '2019-07-10 10:00', 1, 7101, 7101, 0, 9, 0, 0, 0), (7104, '2019-07-10 11:00', 1, 7101, 7101, 1, 0, 7, 1, 0),
 (7105, '2019-07-10 12:00', 2, NULL, NULL, 2, 0, 5, 2, 1),
 (7111, '2019-07-11 08:00', 1, 7101, 7101, 1, 0, 10, 0, 0), (7112, '2019-07-11 09:00', 1, 7101, 7101, 0, 20, 0, 0, 0),
 (7113, '2019-07-11 10:00', 1, 7101, 7101, 0, 30, 0, 0, 0), (7114, '2019-07-11 11:00', 1, 7101, 7101, 1, 0, 40, 1, 0);
INSERT INTO RECPOS_TRANSACAO_CT VALUES (71011, 7101, '12.345-6', 10), (71012, 7101, '23.456-7', 20), (71021, 7102, '34.567-8', 15),
 (71031, 7103, '45.678-9', 9), (71041, 7104, '45.678-9', 7), (71051, 7105, '12.345-6', 5),
 (71111, 7111, '12.345-6', 10), (71121, 7112, '23.456-7', 20), (71131, 7113, '34.567-8', 30), (71141, 7114, '45.678-9', 40);
INSERT INTO RECPOS_TRANSACAO_TEF VALUES (7101, 7101, 'AUT1', '2019-07-10 08:00:05', 'ID1', 'VISA', 'CREDITO', 'NSU1', 'S1', '411111XXXXXX1111'),
 (7111, 7111, 'AUT11', '2019-07-11 08:00:05', 'ID11', 'VISA', 'CREDITO', 'NSU11', 'S11', '422222XXXXXX2222');
INSERT INTO RECPOS_ATMTRANSACAO_PIX VALUES (7102, 7102, 'INT2', 'TX2'), (7112, 7112, 'INT12', 'TX12'), (7113, 7113, 'INT13', 'TX13');");
        }

        /// <summary>Pesquisa as vendas do dia (dd/MM/yyyy) com qualquer status e os filtros dados.</summary>
        Pagina Pesquisar(string dia, params (string, string)[] filtros) => _navegador.Clicar(_navegador.Abrir("/TransacaoCT"), "PageToolbar", "Atualizar",
            new[] { ("txtDataIni", dia + " 00:00"), ("txtDataFin", dia + " 23:59"), ("ddlStatus", "") }.Concat(filtros).ToArray());

        /// <summary>Venda (primeira coluna) de cada linha da grade.</summary>
        static string Vendas(Pagina pagina) => string.Join(",", Regex.Matches(pagina.Html, "<tr data-i=\"\\d+\"[^>]*><td>(\\d+)</td>").Cast<Match>().Select(m => m.Groups[1].Value));

        /// <summary>
        /// Faz o que a venda do POS fez antes: RealizarRecarga2 no stand-in do parceiro, com o usuário, a
        /// senha e o endereço do Web.config do site, deixando o UUID "realizada" para poder ser cancelado.
        /// </summary>
        static void Realizar(int transacaoId, string cartao)
        {
            var config = File.ReadAllText(Path.Combine(BancoFixture.Raiz, "ObroLor.Backoffice.Web", "src", "Web.config"));
            // Reads an appSettings value by key; a missing key gives an empty string, because a
            // failed match yields an empty group.
            Func<string, string> valor = chave => Regex.Match(config, "key=\"" + chave + "\" value=\"([^\"]*)\"").Groups[1].Value;
            // The same timestamp goes into the hashed password and into dataHora, so both agree to
            // the second.
            var hora = DateTime.Now;
            // For sale 7111 and card 12.345-6 the uuid is 7111-123456; the password is ToMD5 of
            // user, password and the timestamp as yyyyMMddHHmmss joined together.
            var envelope = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><RealizarRecarga2 xmlns=\"http://www.fenvalia.com.br/recargaoffline\">"
                + "<usuario>" + valor("RecargaParceiroUsuario") + "</usuario><senha>" + (valor("RecargaParceiroUsuario") + valor("RecargaParceiroSenha") + hora.ToString("yyyyMMddHHmmss")).ToMD5()
                + "</senha><uuid>" + transacaoId + "-" + cartao.Replace(".", "").Replace("-", "") + "</uuid><dataHora>" + hora.ToString("yyyy-MM-ddTHH:mm:ss")
                + "</dataHora><codExtCartao>" + cartao + "</codExtCartao></RealizarRecarga2></s:Body></s:Envelope>";
            // Posts to the first address attribute in Web.config and fails the test unless the
            // reply carries codigo_Ret 0.
            using (var cliente = new HttpClient(new HttpClientHandler { UseProxy = false }))
                Assert.Contains("codigo_Ret>0<", cliente.PostAsync(Regex.Match(config, "address=\"([^\"]*)\"").Groups[1].Value,
                    new StringContent(envelope, Encoding.UTF8, "text/xml")).Result.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void PesquisaPorPeriodoEPorCadaFiltro()
        {
            // The whole day returns every seeded sale ordered by time, with 7101 listed twice
            // because it has two card rows.
            Assert.Equal("7101,7101,7102,7103,7104,7105", Vendas(Pesquisar("10/07/2019")));
            // Postback applies later pairs over earlier ones, so this end time replaces the one
            // Pesquisar sets; ending at 08:30 leaves only the 08:00 sale.
            Assert.Equal("7101,7101", Vendas(Pesquisar("10/07/2019", ("txtDataFin", "10/07/2019 08:30"))));
            Assert.Equal("7102", Vendas(Pesquisar("10/07/2019", ("grdAgenteTipo", "7102"))));
            // Agent 7101 has sales 7101, 7103 and 7104; 7105 has no user, so it belongs to no
            // agent.
            Assert.Equal("7101,7101,7103,7104", Vendas(Pesquisar("10/07/2019", ("grdAgente", "7101"))));
            Assert.Equal("7102", Vendas(Pesquisar("10/07/2019", ("grdDispositivo", "7102"))));
            // Payment method 0 matches 7103 and method 3 matches 7102.
            Assert.Equal("7102,7103", Vendas(Pesquisar("10/07/2019", ("grdMeioPag", "0,3"))));
            Assert.Equal("7104", Vendas(Pesquisar("10/07/2019", ("ddlStatus", "1"))));
            Assert.Equal("7105", Vendas(Pesquisar("10/07/2019", ("ddlCanal", "1"))));
            // 7105 is the only seeded sale with REEMBOLSO 1.
            Assert.Equal("7105", Vendas(Pesquisar("10/07/2019", ("ddlReembolso", "1"))));
        }

        [Fact]
        public void TefDoCartaoPixDoPosEPixSemDadosRecusado()
        {
            var lista = Pesquisar("10/07/2019");
            // Row 0 is the first card row of 7101, the only sale of the day with a TEF record.
            var tef = _navegador.Clicar(lista, "PageToolbar", "Tef", ("grdConsulta", "0;0"));
            Assert.Equal(new[] { "7101", "AUT1", "10/07/2019 08:00:05", "NSU1", "VISA", "411111XXXXXX1111" },
                new[] { "txtTransacao_Tef_Id", "txtAutorizacao", "txtDataAutorizacao", "txtNsuHost", "txtInstituicao", "txtNumeroCartao" }.Select(tef.Valor));
            // Row 2 is 7102, whose PIX record fills the authorization and NSU fields with its two
            // codes.
            var pix = _navegador.Clicar(lista, "PageToolbar", "Tef", ("grdConsulta", "2;0"));
            Assert.Equal(new[] { "INT2", "TX2", "PIX" }, new[] { "txtAutorizacao", "txtNsuHost", "txtInstituicao" }.Select(pix.Valor));
            Assert.Contains("Transação PIX", HttpUtility.HtmlDecode(pix.Html));
            // Row 3 is 7103: it has neither a TEF nor a PIX record, so the click returns an alert
            // instead of the detail page.
            Assert.Equal(new[] { "O meio de pagamento da transação selecionada não possui dados de TEF ou PIX!" },
                _navegador.Clicar(lista, "PageToolbar", "Tef", ("grdConsulta", "3;0")).Alertas);
        }

        [Fact]
        public void ImprimeComOsFiltrosEVoltaRecarregandoALista()
        {
            // Prints with the agent filter set, so the report holds only agent 7101's rows.
            var relatorio = _navegador.Clicar(Pesquisar("10/07/2019", ("grdAgente", "7101")), "PageToolbar", "Imprimir");
            var texto = HttpUtility.HtmlDecode(relatorio.Html);
            Assert.Equal("/Relatorios/VisualizaRelatorio.aspx", relatorio.Url.AbsolutePath);
            Assert.Contains("Recargas de Transporte", texto);
            Assert.Contains("Agente(s): AGENTE TWEB", texto);
            // Card rows 10 + 20 of sale 7101, 9 of 7103 and 7 of 7104 add up to R$ 46,00 over four
            // rows.
            Assert.Contains("Total:</b> R$ 46,00", texto);
            Assert.Equal(4, Regex.Matches(texto, "<td>AGENTE TWEB</td>").Count);

            // Voltar must bring back the range and agent filter of the search that opened the
            // report, not a default list.
            var lista = _navegador.Clicar(relatorio, "PageToolbar", "Voltar");
            Assert.Equal("/TransacaoCT", lista.Url.AbsolutePath);
            Assert.Equal(new[] { "10/07/2019 00:00", "10/07/2019 23:59" }, new[] { "txtDataIni", "txtDataFin" }.Select(lista.Valor));
            Assert.Contains("<summary>AGENTE TWEB</summary>", lista.Html);
            Assert.Equal("7101,7101,7103,7104", Vendas(lista));
        }

        [Theory]
        [InlineData(7111, "12.345-6", "0;0", "txtAutorizacao", "AUT11")]
        [InlineData(7112, "23.456-7", "1;0", "txtTxId", "TX12")]
        public void ReembolsaVendaNaoConfirmadaComDadosTefOuPix(int venda, string cartao, string linha, string campo, string dado)
        {
            // Records the sale on the partner first so the refund finds its UUID; without it the
            // partner refuses, as in the refusal test.
            Realizar(venda, cartao);
            var reembolso = _navegador.Clicar(Pesquisar("11/07/2019"), "PageToolbar", "Reembolsar", ("grdConsulta", linha));
            Assert.Equal(dado, reembolso.Valor(campo));
            // O reembolso de outra venda aberto em outra aba não muda a venda desta.
            _navegador.Clicar(Pesquisar("11/07/2019"), "PageToolbar", "Reembolsar", ("grdConsulta", "2;0"));

            Assert.Equal(new[] { "Reembolso efetuado com sucesso!" }, _navegador.Clicar(reembolso, "menuToolbar", "SalvarVoltar").Alertas);
            // A saved refund stores the TEF authorization or the PIX TxId, so the COALESCE reads
            // whichever one the sale had.
            Assert.Equal(dado, _site.Consultar<string>("SELECT COALESCE(AUTORIZACAO, TX_ID) FROM RECPOS_TRANSACAO_REEMBOLSO WHERE TRANSACAO_ID = :venda", new { venda }).Single());
            // The refunded sale now also passes the refund filter.
            Assert.Contains(venda.ToString(), Vendas(Pesquisar("11/07/2019", ("ddlReembolso", "1"))));
        }

        [Fact]
        public void RecusaReembolsoDeVendaConfirmadaEOQueOParceiroRecusa()
        {
            var lista = Pesquisar("11/07/2019");
            // Row 3 is 7114, the only second-day sale with SITUACAO 1, and the click returns the
            // refusal alert.
            Assert.Equal(new[] { "Não é possível reembolsar transações confirmadas!" }, _navegador.Clicar(lista, "PageToolbar", "Reembolsar", ("grdConsulta", "3;0")).Alertas);

            // Row 2 is 7113, which Realizar never sent to the partner, so saving returns the
            // partner's unknown-UUID error.
            var reembolso = _navegador.Clicar(lista, "PageToolbar", "Reembolsar", ("grdConsulta", "2;0"));
            Assert.Equal(new[] { "Ocorreu um erro: UUid inexistente" }, _navegador.Clicar(reembolso, "menuToolbar", "SalvarVoltar").Alertas);
            // A refused refund leaves no row for the sale.
            Assert.Empty(_site.Consultar<int>("SELECT 1 FROM RECPOS_TRANSACAO_REEMBOLSO WHERE TRANSACAO_ID = 7113"));
        }
    }
}
