/*
 * Drives the agent type, agent and agent configuration pages through a test browser and checks
 * both the returned HTML and the database. Rows are seeded with SQL through the injected
 * SiteFixture. Pages are opened with `Abrir` and toolbar items are pressed with `Clicar`, which is
 * given the field values to post. The private helpers read menu items, grid rows, grid focus
 * values and select option positions straight out of the raw HTML with regular expressions, so
 * they depend on the exact markup. Seeded data is not removed, so each test uses names that no
 * other test uses.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ObroLor.Backoffice.Tests.Web
{
    /// <summary>Tipos de agente, agentes e configurações de agentes: listas e formulários.</summary>
    [Collection("Web")]
    public class AgenteTests
    {
        /// <summary>
        /// Fixture shared by every test here: `Consultar` and `Executar` reach the database, and
        /// `Entrar` returns a logged-in test browser.
        /// </summary>
        readonly SiteFixture site;

        public AgenteTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>Pessoa (nenhuma página cria pessoas), um tipo e um agente com o mesmo nome; devolve o agente.</summary>
        decimal Agente(string nome) => site.Consultar<decimal>(
            "WITH P AS (INSERT INTO PESSOA SELECT COALESCE(MAX(IDPESSOA), 0) + 1, :nome, 1 FROM PESSOA RETURNING IDPESSOA)," +
            " T AS (INSERT INTO RECPOS_AGENTETIPO SELECT COALESCE(MAX(AGENTETIPO_ID), 0) + 1, :nome, 1 FROM RECPOS_AGENTETIPO RETURNING AGENTETIPO_ID)" +
            " INSERT INTO RECPOS_AGENTE (AGENTE_ID, AGENTETIPO_ID, IDPESSOA, SITUACAO)" +
            " SELECT (SELECT COALESCE(MAX(AGENTE_ID), 0) + 1 FROM RECPOS_AGENTE), T.AGENTETIPO_ID, P.IDPESSOA, 1 FROM P, T RETURNING AGENTE_ID", new { nome }).Single();

        /// <summary>Nomes dos itens visíveis do menu de ID dado.</summary>
        static string[] Itens(Pagina pagina, string idMenu) => Regex.Matches(pagina.Html, "\\$" + idMenu + "','\\d+'\\)\" data-name=\"([^\"]*)\"")
            .Cast<Match>().Select(m => m.Groups[1].Value).ToArray();

        /// <summary>Índice da linha da grade com a célula dada; -1 se não há.</summary>
        static int Linha(Pagina pagina, string celula) => Regex.Matches(pagina.Html, "<tr data-i=.*?</tr>").Cast<Match>()
            .Select(m => m.Value).ToList().FindIndex(l => l.Contains("<td>" + celula + "</td>"));

        /// <summary>A grade com o foco na linha da célula dada, como o clique na linha a posta ("linha;página").</summary>
        static (string, string) Foco(Pagina pagina, string celula)
        {
            // `Linha` returns -1 when no row holds the cell. Integer division then still gives
            // page 0, so the posted value is "-1;0".
            int linha = Linha(pagina, celula);
            // The page part assumes 20 rows per grid page. For example, row 45 gives "45;2" and
            // row 7 gives "7;0".
            return ("grdConsulta", linha + ";" + linha / 20);
        }

        /// <summary>A opção de texto dado da lista (o valor postado é a posição).</summary>
        static (string, string) Opcao(Pagina pagina, string id, string texto) => (id, Regex.Match(pagina.Html, "\\$" + id
            + "\"(?:(?!</select>).)*?<option value=\"(\\d+)\">" + Regex.Escape(texto) + "<", RegexOptions.Singleline).Groups[1].Value);

        /// <summary>
        /// Runs once for each list route. Pressing an item that needs a selected row, with no row
        /// focused, must only raise the alert. Atualizar must then show the seeded row.
        /// </summary>
        [Theory]
        [InlineData("/TipoAgente", "Alterar")]
        [InlineData("/Agente", "Visualizar")]
        [InlineData("/ConfigAgente", "Excluir")]
        public void ListaSemSelecaoAvisaEAtualizarCarregaDoBanco(string rota, string item)
        {
            // Gives a different name for each route, for example "/TipoAgente" gives
            // "ListaTipoAgente". This keeps the three runs from finding each other's rows.
            var nome = "Lista" + rota.Substring(1);
            // The person, the type and the agent all get the same name, and the configuration row
            // also puts the agent on /ConfigAgente. The single `nome` therefore matches a grid
            // cell on all three lists.
            site.Executar("INSERT INTO RECPOS_AGENTE_CFGT VALUES (:agente, 1, 10, 100, 0, 0, 5, 2, 1000, 0)", new { agente = Agente(nome) });
            var navegador = site.Entrar();
            var pagina = navegador.Abrir(rota);
            // No grid focus is posted, so the expected response is the alert alone.
            Assert.Equal(new[] { "Nenhum registro selecionado" }, navegador.Clicar(pagina, "PageToolbar", item).Alertas);
            // Atualizar is posted from the first list page, not from the page that carried the
            // alert.
            Assert.NotEqual(-1, Linha(navegador.Clicar(pagina, "PageToolbar", "Atualizar"), nome));
        }

        [Fact]
        public void TipoDeAgenteIncluiAlteraVisualizaEExclui()
        {
            var navegador = site.Entrar();
            // Incluir on the list opens the empty form.
            var pagina = navegador.Clicar(navegador.Abrir("/TipoAgente"), "PageToolbar", "Incluir");
            // SalvarNovo stores the record and stays on a fresh, empty form, as the next assertion
            // checks.
            pagina = navegador.Clicar(pagina, "menuToolbar", "SalvarNovo", ("txtNome", "Tipo Web 1"));
            Assert.Equal(("/TipoAgente/Form", ""), (pagina.Url.AbsolutePath, pagina.Valor("txtNome")));
            // Posting null for `chStatus` leaves the checkbox unmarked, so this type is stored
            // with SITUACAO 0. SalvarVoltar returns to the list.
            pagina = navegador.Clicar(pagina, "menuToolbar", "SalvarVoltar", ("txtNome", "Tipo Web 2"), ("chStatus", null));
            // After the list is reached through SalvarVoltar, its grid focus must be the row of
            // the record just saved.
            Assert.Equal(Foco(pagina, "Tipo Web 2").Item2, pagina.Valor("grdConsulta"));

            // Posting the `Foco` pair as `grdConsulta` selects that row before Alterar opens it.
            pagina = navegador.Clicar(pagina, "PageToolbar", "Alterar", Foco(pagina, "Tipo Web 1"));
            Assert.Equal("Tipo Web 1", pagina.Valor("txtNome"));
            pagina = navegador.Clicar(pagina, "menuToolbar", "SalvarVoltar", ("txtNome", "Tipo Web 1b"));
            // ORDER BY NOME puts 'Tipo Web 1b' before 'Tipo Web 2', so { 1, 0 } means the edited
            // type stayed active and the second type is inactive.
            Assert.Equal(new short[] { 1, 0 }, site.Consultar<short>("SELECT SITUACAO FROM RECPOS_AGENTETIPO WHERE NOME IN ('Tipo Web 1b', 'Tipo Web 2') ORDER BY NOME"));

            // The view page is kept in its own variable, so the Excluir below is still posted from
            // the list page.
            var visualizar = navegador.Clicar(pagina, "PageToolbar", "Visualizar", Foco(pagina, "Tipo Web 2"));
            // A view page must offer only Voltar in its form menu.
            Assert.Equal(new[] { "Voltar" }, Itens(visualizar, "menuToolbar"));
            Assert.Contains("value=\"Tipo Web 2\" readonly", visualizar.Html);

            // Deletes the edited type. The row must then disappear from the grid and from the
            // table.
            pagina = navegador.Clicar(pagina, "PageToolbar", "Excluir", Foco(pagina, "Tipo Web 1b"));
            Assert.Equal(-1, Linha(pagina, "Tipo Web 1b"));
            Assert.Empty(site.Consultar<string>("SELECT NOME FROM RECPOS_AGENTETIPO WHERE NOME = 'Tipo Web 1b'"));
        }

        [Fact]
        public void AgenteIncluiAlteraVisualizaEExclui()
        {
            // Each seeded agent brings a type and a person with the same name, so both select
            // lists get an option for each name.
            Agente("Agente Web 1");
            Agente("Agente Web 2");
            var navegador = site.Entrar();
            var pagina = navegador.Clicar(navegador.Abrir("/Agente"), "PageToolbar", "Incluir");
            // `Opcao` posts the option's position, not its text, for both the type list and the
            // person list.
            pagina = navegador.Clicar(pagina, "menuToolbar", "SalvarNovo", Opcao(pagina, "ddlTipo", "Agente Web 1"), Opcao(pagina, "ddlIdPessoa", "Agente Web 1"),
                ("txtFoneCel", "11911111111"), ("txtEmail", "web1@teste.local"), ("txtObs", "primeiro"));
            // After SalvarNovo the person list comes back with no selection, so its value is null.
            Assert.Equal(("/Agente/Form", null), (pagina.Url.AbsolutePath, pagina.Valor("ddlIdPessoa")));
            pagina = navegador.Clicar(pagina, "menuToolbar", "SalvarVoltar", Opcao(pagina, "ddlTipo", "Agente Web 2"), Opcao(pagina, "ddlIdPessoa", "Agente Web 2"),
                ("txtFoneCel", "11922222222"), ("txtEmail", "web2@teste.local"));
            // Agents are found in the grid by their e-mail cell, because the name cells of the two
            // agents are not unique across tests.
            Assert.Equal(Foco(pagina, "web2@teste.local").Item2, pagina.Valor("grdConsulta"));

            pagina = navegador.Clicar(pagina, "PageToolbar", "Alterar", Foco(pagina, "web1@teste.local"));
            // For a select, `Valor` is compared here with the option text ("Agente Web 1").
            Assert.Equal(("Agente Web 1", "primeiro"), (pagina.Valor("ddlTipo"), pagina.Valor("txtObs")));
            // Changes the type, replaces the e-mail and posts the status checkbox unmarked in one
            // save.
            pagina = navegador.Clicar(pagina, "menuToolbar", "SalvarVoltar", Opcao(pagina, "ddlTipo", "Agente Web 2"), ("txtEmail", "web1b@teste.local"), ("chStatus", null));
            // Type name and SITUACAO are joined with "|". A single "Agente Web 2|0" proves that
            // both the type change and the deactivation were stored.
            Assert.Equal(new[] { "Agente Web 2|0" }, site.Consultar<string>("SELECT T.NOME || '|' || A.SITUACAO FROM RECPOS_AGENTE A" +
                " JOIN RECPOS_AGENTETIPO T ON T.AGENTETIPO_ID = A.AGENTETIPO_ID WHERE A.EMAIL = 'web1b@teste.local'"));

            var visualizar = navegador.Clicar(pagina, "PageToolbar", "Visualizar", Foco(pagina, "web2@teste.local"));
            Assert.Equal(new[] { "Voltar" }, Itens(visualizar, "menuToolbar"));
            // The view shows the person and e-mail of the focused agent, and the e-mail input is
            // rendered readonly.
            Assert.Equal(("Agente Web 2", "web2@teste.local"), (visualizar.Valor("ddlIdPessoa"), visualizar.Valor("txtEmail")));
            Assert.Contains("value=\"web2@teste.local\" readonly", visualizar.Html);

            // The agent is found for deletion by the e-mail it received in the edit.
            pagina = navegador.Clicar(pagina, "PageToolbar", "Excluir", Foco(pagina, "web1b@teste.local"));
            Assert.Equal(-1, Linha(pagina, "web1b@teste.local"));
            Assert.Empty(site.Consultar<decimal>("SELECT AGENTE_ID FROM RECPOS_AGENTE WHERE EMAIL = 'web1b@teste.local'"));
        }

        /// <summary>Campos da configuração; só o alerta vem marcado na inclusão.</summary>
        static (string, string)[] Config(Pagina pagina, string agente, string comissao, params (string, string)[] outros) =>
            new[] { Opcao(pagina, "ddlIdAgente", agente), ("txtPercComissao", comissao), ("txtCreditoValLimite", "1000"), ("txtBolValMin", "10"),
                ("txtBolValMax", "500,5"), ("txtBolValTx", "3,2"), ("txtBolVenctoDia", "5") }.Concat(outros).ToArray();

        /// <summary>
        /// Full create, edit, view and delete cycle for configurations. `Config` fills the required
        /// fields and leaves the alert option in its default marked state.
        /// </summary>
        [Fact]
        public void ConfiguracaoIncluiAlteraVisualizaEExclui()
        {
            Agente("Config Web 1");
            Agente("Config Web 2");
            var navegador = site.Entrar();
            var pagina = navegador.Clicar(navegador.Abrir("/ConfigAgente"), "PageToolbar", "Incluir");
            // The commission uses a decimal comma ("2,5"), as the form expects.
            pagina = navegador.Clicar(pagina, "menuToolbar", "SalvarNovo", Config(pagina, "Config Web 1", "2,5"));
            // After SalvarNovo the agent list is empty again, which shows the form was reset for a
            // new entry.
            Assert.Equal(("/ConfigAgente/Form", null), (pagina.Url.AbsolutePath, pagina.Valor("ddlIdAgente")));
            // The alert option is posted unmarked and the cash payment option marked, which
            // exercises both checkboxes on this second record.
            pagina = navegador.Clicar(pagina, "menuToolbar", "SalvarVoltar", Config(pagina, "Config Web 2", "3", ("chBolAlerta", null), ("chPagBolCaixa", "on")));
            Assert.Equal(Foco(pagina, "Config Web 2").Item2, pagina.Valor("grdConsulta"));

            pagina = navegador.Clicar(pagina, "PageToolbar", "Alterar", Foco(pagina, "Config Web 1"));
            // The stored numbers come back with decimal commas.
            Assert.Equal(("2,5", "500,5"), (pagina.Valor("txtPercComissao"), pagina.Valor("txtBolValMax")));
            // Na alteração o agente não muda: a escolha de outro na lista não vale.
            pagina = navegador.Clicar(pagina, "menuToolbar", "SalvarVoltar", ("txtPercComissao", "7,75"), Opcao(pagina, "ddlIdAgente", "Config Web 2"));
            // Shared FROM/WHERE clause that finds a configuration by its agent's person name. The
            // check for the other agent swaps "Web 1" for "Web 2".
            const string daConfigWeb1 = " FROM RECPOS_AGENTE_CFGT C JOIN RECPOS_AGENTE A ON A.AGENTE_ID = C.AGENTE_ID" +
                " JOIN PESSOA P ON P.IDPESSOA = A.IDPESSOA WHERE P.NOMEPESSOA = 'Config Web 1'";
            // "7,75" is stored as 7.75 on the first agent's configuration.
            Assert.Equal(new[] { 7.75m }, site.Consultar<decimal>("SELECT C.PERCCOMISSAO" + daConfigWeb1));
            // The second agent keeps 3. This shows that the other agent chosen in the edit neither
            // moved nor overwrote its configuration.
            Assert.Equal(new[] { 3m }, site.Consultar<decimal>("SELECT C.PERCCOMISSAO" + daConfigWeb1.Replace("Web 1", "Web 2")));

            var visualizar = navegador.Clicar(pagina, "PageToolbar", "Visualizar", Foco(pagina, "Config Web 2"));
            Assert.Equal(new[] { "Voltar" }, Itens(visualizar, "menuToolbar"));
            // The view shows the focused configuration's agent and commission, and the commission
            // input is readonly.
            Assert.Equal(("Config Web 2", "3"), (visualizar.Valor("ddlIdAgente"), visualizar.Valor("txtPercComissao")));
            Assert.Contains("value=\"3\" readonly", visualizar.Html);

            // Deleting the first agent's configuration removes its grid row and its database row.
            pagina = navegador.Clicar(pagina, "PageToolbar", "Excluir", Foco(pagina, "Config Web 1"));
            Assert.Equal(-1, Linha(pagina, "Config Web 1"));
            Assert.Empty(site.Consultar<decimal>("SELECT C.AGENTE_ID" + daConfigWeb1));
        }

        [Fact]
        public void ConfiguracaoRecusaSegundaDoAgenteEAlertaComBloqueio()
        {
            // This agent gets a configuration just below, so a second one for it must be refused.
            // "Config Livre" has none.
            var agente = Agente("Config Recusa");
            Agente("Config Livre");
            site.Executar("INSERT INTO RECPOS_AGENTE_CFGT VALUES (:agente, 1, 10, 100, 0, 0, 5, 2, 1000, 0)", new { agente });
            var navegador = site.Entrar();
            // The form is opened directly in inclusion mode. Both saves below post from this same
            // page, so neither depends on the other's response.
            var pagina = navegador.Abrir("/ConfigAgente/Form?Acao=Inclusao");
            // `Config` already leaves the alert marked, and `chBolBloq` "on" adds the block
            // option, so both are selected and the save is refused.
            Assert.Equal(new[] { "A ação de alerta e bloqueio não podem ser selecionadas simultaneamente, selecione apenas uma ou nenhuma delas!" },
                navegador.Clicar(pagina, "menuToolbar", "SalvarNovo", Config(pagina, "Config Livre", "1", ("chBolBloq", "on"))).Alertas);
            // With the block option unmarked only the alert stays selected, so the refusal now
            // comes from the existing configuration.
            Assert.Equal(new[] { "Inclusão não permitida, a configuração para o agente selecionado já existe!" },
                navegador.Clicar(pagina, "menuToolbar", "SalvarNovo", Config(pagina, "Config Recusa", "1", ("chBolBloq", null))).Alertas);
            // The first, refused save must not have created a configuration for "Config Livre".
            Assert.Empty(site.Consultar<decimal>("SELECT C.AGENTE_ID FROM RECPOS_AGENTE_CFGT C JOIN RECPOS_AGENTE A ON A.AGENTE_ID = C.AGENTE_ID" +
                " JOIN PESSOA P ON P.IDPESSOA = A.IDPESSOA WHERE P.NOMEPESSOA = 'Config Livre'"));
        }

        [Fact]
        public void SemDireitoDeIncluirNemExcluirEssesBotoesNaoAparecem()
        {
            // Creates an active user (situation 1, as LoginTests uses this argument) for the agent
            // list and form routes.
            site.CriarUsuario("agentesemincexc", "senha1", 1, "/Agente", "/Agente/Form");
            // Removes the include and delete rights from every access row of that user.
            site.Executar("UPDATE USUARIOACESSO SET PERMITEINC = 0, PERMITEEXC = 0 WHERE IDUSUARIO = (SELECT IDUSUARIO FROM USUARIO WHERE LOGIN = 'agentesemincexc')");
            var navegador = site.Entrar("agentesemincexc", "senha1");
            // The list toolbar must lose Incluir and Excluir and keep the other items in order.
            Assert.Equal(new[] { "Alterar", "Visualizar", "Atualizar" }, Itens(navegador.Abrir("/Agente"), "PageToolbar"));
            // On the form, only SalvarNovo disappears; SalvarVoltar and Voltar remain.
            Assert.Equal(new[] { "SalvarVoltar", "Voltar" }, Itens(navegador.Abrir("/Agente/Form?Acao=Incluir"), "menuToolbar"));
        }
    }
}
