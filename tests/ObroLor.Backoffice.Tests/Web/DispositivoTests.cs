/*
 * Tests the device pages: create, edit, view and delete through the list, and refusal of a serial
 * already in use. The pages are driven through the test browser. `Focada`, imported from
 * AgenteUsuarioTests, reads the focused grid row, and `Descricao` checks the table by serial. Row
 * indexes for rows that are not focused are found by matching the serial cell inside the list
 * HTML.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static ObroLor.Backoffice.Tests.Web.AgenteUsuarioTests;

namespace ObroLor.Backoffice.Tests.Web
{
    [Collection("Web")]
    public class DispositivoTests
    {
        readonly SiteFixture site;

        public DispositivoTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// Returns null when no device has the serial. `SingleOrDefault` throws if more than one
        /// does.
        /// </summary>
        string Descricao(string serial) => site.Consultar<string>("SELECT DESCRICAO FROM RECPOS_DISPOSITIVO WHERE SERIAL = :serial", new { serial }).SingleOrDefault();

        [Fact]
        public void IncluiAlteraVisualizaEExclui()
        {
            var navegador = site.Entrar();
            var lista = navegador.Abrir("/Dispositivo");
            // Excluir with no focused row only warns.
            Assert.Equal(new[] { "Nenhum registro selecionado" }, navegador.Clicar(lista, "PageToolbar", "Excluir").Alertas);

            var form = navegador.Clicar(lista, "PageToolbar", "Incluir");
            // The device type is posted by its option text ("POS").
            form = navegador.Clicar(form, "menuToolbar", "SalvarNovo", ("ddlTipoDispositivo", "POS"), ("txtSerial", "H9-1"), ("txtDescricao", "H9 Disp Um"));
            Assert.Equal(("/Dispositivo/Form", "", "H9 Disp Um"), (form.Url.AbsolutePath, form.Valor("txtSerial"), Descricao("H9-1")));

            // The second device also sets the session time, which is checked when it is reopened.
            lista = navegador.Clicar(form, "menuToolbar", "SalvarVoltar", ("ddlTipoDispositivo", "Celular"), ("txtSerial", "H9-2"),
                ("txtDescricao", "H9 Disp Dois"), ("txtTempoSessao", "9"));
            Assert.Contains("H9 Disp Dois", Focada(lista));
            Assert.Contains("H9 Disp Um", lista.Html);

            // Opens the focused device, which is the one saved by SalvarVoltar ("H9-2").
            form = navegador.Clicar(lista, "PageToolbar", "Alterar");
            Assert.Equal(("Celular", "9"), (form.Valor("ddlTipoDispositivo"), form.Valor("txtTempoSessao")));
            // O outro dispositivo aberto em outra aba não muda o que esta aba grava.
            var outra = Regex.Match(lista.Html, "<tr data-i=\"(\\d+)\"[^>]*>(?:(?!</tr>).)*>H9-1<").Groups[1].Value;
            // The row index comes from the list HTML, and ";0" assumes that row is on the first
            // grid page. The response is discarded, because only the side effect of opening
            // another record matters.
            navegador.Clicar(lista, "PageToolbar", "Alterar", ("grdConsulta", outra + ";0"));
            // Saves from the earlier "H9-2" form. The checks that follow show the save went to
            // "H9-2" and left "H9-1" alone.
            lista = navegador.Clicar(form, "menuToolbar", "SalvarVoltar", ("txtDescricao", "H9 Disp Dois B"));
            Assert.Contains("H9 Disp Dois B", Focada(lista));
            Assert.Equal(("H9 Disp Dois B", "H9 Disp Um"), (Descricao("H9-2"), Descricao("H9-1")));

            var ver = navegador.Clicar(lista, "PageToolbar", "Visualizar");
            Assert.Equal("H9-2", ver.Valor("txtSerial"));
            Assert.Matches("txtSerial_I\"[^>]*readonly", ver.Html);
            Assert.DoesNotContain("data-name=\"Salvar", ver.Html);

            lista = navegador.Clicar(lista, "PageToolbar", "Excluir");
            Assert.DoesNotContain("H9 Disp Dois B", lista.Html);
            Assert.Null(Descricao("H9-2"));
        }

        [Fact]
        public void SerialJaUsadoERecusadoNaInclusaoENaAlteracao()
        {
            // Seeds two devices whose description equals their serial.
            foreach (var serial in new[] { "H9-S1", "H9-S2" })
                site.Executar("INSERT INTO RECPOS_DISPOSITIVO (DISPOSITIVO_ID, TIPODISP, DESCRICAO, SERIAL, SITUACAO, TEMPO_SESSAO)" +
                    " SELECT COALESCE(MAX(DISPOSITIVO_ID), 0) + 1, 1, :serial, :serial, 1, 5 FROM RECPOS_DISPOSITIVO", new { serial });
            var navegador = site.Entrar();
            // Atualizar makes the list include the rows just seeded.
            var lista = navegador.Clicar(navegador.Abrir("/Dispositivo"), "PageToolbar", "Atualizar");
            var recusa = new[] { "Já existe um dispositivo cadastrado com esse serial!." };

            var form = navegador.Clicar(lista, "PageToolbar", "Incluir");
            // Inclusion with an existing serial gets only the refusal alert.
            Assert.Equal(recusa, navegador.Clicar(form, "menuToolbar", "SalvarVoltar", ("ddlTipoDispositivo", "POS"),
                ("txtSerial", "H9-S1"), ("txtDescricao", "H9 Novo")).Alertas);

            var linha = Regex.Match(lista.Html, "<tr data-i=\"(\\d+)\"[^>]*>(?:(?!</tr>).)*>H9-S2<").Groups[1].Value;
            form = navegador.Clicar(lista, "PageToolbar", "Alterar", ("grdConsulta", linha + ";0"));
            // Editing "H9-S2" to the serial of "H9-S1" is refused the same way.
            Assert.Equal(recusa, navegador.Clicar(form, "menuToolbar", "SalvarVoltar", ("txtSerial", "H9-S1")).Alertas);
            // Only the two seeded serials exist, and no "H9 Novo" row was created.
            Assert.Equal(new[] { "H9-S1", "H9-S2" }, site.Consultar<string>("SELECT SERIAL FROM RECPOS_DISPOSITIVO WHERE SERIAL LIKE 'H9-S%' OR DESCRICAO = 'H9 Novo' ORDER BY 1"));
        }
    }
}
