/*
 * Tests the agent user pages: a list filtered by agent, a form that refuses a CPF/CNPJ, e-mail or
 * mobile number already in use, and password reset by e-mail. Agents and users are seeded with
 * SQL, the pages are driven through the test browser, and the results are read back from
 * RECPOS_USUARIO by CPF/CNPJ. The reset test reads the last message from the SMTP receiver's log,
 * decodes its base64 body, and compares the MD5 of the password found there with the stored hash.
 * `Focada` is public and static so that DispositivoTests can reuse it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ObroLor.Backoffice.Core.Extension;
using Xunit;

namespace ObroLor.Backoffice.Tests.Web
{
    [Collection("Web")]
    public class AgenteUsuarioTests
    {
        /// <summary>
        /// Fixture used for the seeding SQL, the checks and the logins.
        /// </summary>
        readonly SiteFixture site;

        public AgenteUsuarioTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>Texto da linha da grade que está em foco.</summary>
        public static string Focada(Pagina pagina) =>
            Regex.Match(pagina.Html, "<tr data-i=\"\\d+\"[^>]*background:#cde[^>]*>(.*?)</tr>").Groups[1].Value;

        /// <summary>Agente novo (com pessoa e tipo) de nome dado.</summary>
        decimal Agente(string nome) => site.Consultar<decimal>(
            "WITH P AS (INSERT INTO PESSOA SELECT COALESCE(MAX(IDPESSOA), 0) + 1, :nome, 1 FROM PESSOA RETURNING IDPESSOA)," +
            " T AS (INSERT INTO RECPOS_AGENTETIPO SELECT COALESCE(MAX(AGENTETIPO_ID), 0) + 1, :nome, 1 FROM RECPOS_AGENTETIPO RETURNING AGENTETIPO_ID)" +
            " INSERT INTO RECPOS_AGENTE (AGENTE_ID, AGENTETIPO_ID, IDPESSOA, SITUACAO)" +
            " SELECT (SELECT COALESCE(MAX(AGENTE_ID), 0) + 1 FROM RECPOS_AGENTE), T.AGENTETIPO_ID, P.IDPESSOA, 1 FROM P, T RETURNING AGENTE_ID", new { nome }).Single();

        /// <summary>
        /// Inserts a user with the next USUARIO_ID (MAX + 1, or 1 on an empty table), marked active
        /// and linked to the given agent.
        /// </summary>
        void Usuario(string nome, string cpfcnpj, string email, string celular, decimal agente) => site.Executar(
            "INSERT INTO RECPOS_USUARIO (USUARIO_ID, NOME, CPFCNPJ, EMAIL, CELULAR, SENHA, ATIVO, AGENTE_ID)" +
            " SELECT COALESCE(MAX(USUARIO_ID), 0) + 1, :nome, :cpfcnpj, :email, :celular, 'X', 1, :agente FROM RECPOS_USUARIO",
            new { nome, cpfcnpj, email, celular, agente });

        /// <summary>
        /// Returns null when no user has the CPF/CNPJ, so a deleted or refused user reads as null.
        /// `SingleOrDefault` throws if more than one user has it.
        /// </summary>
        string Nome(string cpfcnpj) => site.Consultar<string>("SELECT NOME FROM RECPOS_USUARIO WHERE CPFCNPJ = :cpfcnpj", new { cpfcnpj }).SingleOrDefault();

        [Fact]
        public void ListaPorAgenteIncluiAlteraVisualizaEExclui()
        {
            // "H9 Alfa" starts with no users. The only seeded user belongs to "H9 Beta", so it
            // must stay outside the Alfa list.
            Agente("H9 Alfa");
            Usuario("H9 De Outro", "90512340315", "outro@h9.local", "65900000003", Agente("H9 Beta"));
            var navegador = site.Entrar();
            var lista = navegador.Abrir("/UsuarioAgente");
            // Here the agent filter is posted as the agent's name text.
            lista = navegador.Clicar(lista, "PageToolbar", "Atualizar", ("ddlIdAgente", "H9 Alfa"));
            Assert.DoesNotContain("H9 De Outro", lista.Html);
            // No row is focused yet, so Alterar only warns.
            Assert.Equal(new[] { "Nenhum registro selecionado" }, navegador.Clicar(lista, "PageToolbar", "Alterar").Alertas);

            var form = navegador.Clicar(lista, "PageToolbar", "Incluir");
            // The same agent pair is posted with every save below.
            var agente = ("ddlIdAgente", "H9 Alfa");
            form = navegador.Clicar(form, "menuToolbar", "SalvarNovo", agente, ("txtNome", "H9 Um"), ("txtCPF", "90512340153"),
                ("txtEmail", "um@h9.local"), ("txtFoneCel", "65900000001"));
            // SalvarNovo clears the form, and the user is already in the table under its CPF.
            Assert.Equal(("/UsuarioAgente/Form", "", "H9 Um"), (form.Url.AbsolutePath, form.Valor("txtNome"), Nome("90512340153")));
            // Posted from the same form with the CPF just used. Only the duplicate alert comes
            // back, and nothing is saved.
            Assert.Equal(new[] { "Já existe um usuário cadastrado com o CPF/CNPJ informado!" }, navegador.Clicar(form, "menuToolbar", "SalvarVoltar", agente,
                ("txtNome", "H9 Repetido"), ("txtCPF", "90512340153"), ("txtEmail", "repetido@h9.local"), ("txtFoneCel", "65900000007")).Alertas);

            // This user is given a CNPJ field instead of a CPF. `Nome` later finds it by the same
            // CPFCNPJ column.
            lista = navegador.Clicar(form, "menuToolbar", "SalvarVoltar", agente, ("txtNome", "H9 Dois"), ("txtCNPJ", "90512340000194"),
                ("txtEmail", "dois@h9.local"), ("txtFoneCel", "65900000002"));
            // SalvarVoltar returns to the list with the new user's row focused.
            Assert.Contains("H9 Dois", Focada(lista));
            Assert.Contains("H9 Um", lista.Html);

            // No focus is posted, so Alterar opens the focused row, which is the user just saved.
            form = navegador.Clicar(lista, "PageToolbar", "Alterar");
            Assert.Equal(("H9 Alfa", "dois@h9.local"), (form.Valor("ddlIdAgente"), form.Valor("txtEmail")));
            // Only the name is posted. The agent and e-mail loaded into the form are kept.
            lista = navegador.Clicar(form, "menuToolbar", "SalvarVoltar", ("txtNome", "H9 Dois B"));
            Assert.Contains("H9 Dois B", Focada(lista));
            Assert.Equal("H9 Dois B", Nome("90512340000194"));

            var ver = navegador.Clicar(lista, "PageToolbar", "Visualizar");
            Assert.Equal("H9 Dois B", ver.Valor("txtNome"));
            // The name input (id ending "_I") must carry readonly, and no Salvar item may be
            // rendered.
            Assert.Matches("txtNome_I\"[^>]*readonly", ver.Html);
            Assert.DoesNotContain("data-name=\"Salvar", ver.Html);

            // Excluir acts on the still-focused user, which removes it from the list and the
            // table.
            lista = navegador.Clicar(lista, "PageToolbar", "Excluir");
            Assert.DoesNotContain("H9 Dois B", lista.Html);
            Assert.Null(Nome("90512340000194"));
        }

        [Fact]
        public void RecusaCpfCnpjEmailOuCelularJaCadastrados()
        {
            Usuario("H9 Existente", "90512340234", "existe@h9.local", "65900000004", Agente("H9 Gama"));
            var navegador = site.Entrar();
            var form = navegador.Abrir("/UsuarioAgente/Form?Acao=Incluir");
            // Each case repeats exactly one value of the existing user, so the alert must name
            // that field. The other values are new, and the new CPF is used by none of the cases
            // that repeat another field.
            foreach (var (cpf, email, celular, campo) in new[] {
                ("90512340234", "novo@h9.local", "65900000005", "CPF/CNPJ"),
                ("90512340404", "existe@h9.local", "65900000005", "E-mail"),
                ("90512340404", "novo@h9.local", "65900000004", "Celular") })
            {
                // Every case posts from the same untouched form.
                var pagina = navegador.Clicar(form, "menuToolbar", "SalvarVoltar", ("ddlIdAgente", "H9 Gama"), ("txtNome", "H9 Recusado"),
                    ("txtCPF", cpf), ("txtEmail", email), ("txtFoneCel", celular));
                Assert.Equal(new[] { "Já existe um usuário cadastrado com o " + campo + " informado!" }, pagina.Alertas);
            }
            // None of the three refused saves may have stored the new CPF.
            Assert.Null(Nome("90512340404"));
        }

        [Fact]
        public void SenhaRedefinidaVaiPorEmailEFicaGravada()
        {
            Usuario("H9 Senha", "90512340587", "senha@h9.local", "65900000006", Agente("H9 Delta"));
            var navegador = site.Entrar();
            var lista = navegador.Abrir("/UsuarioAgente");
            // Filters by the seeded agent so that the list shows its user before Senha is pressed.
            lista = navegador.Clicar(lista, "PageToolbar", "Atualizar", ("ddlIdAgente", "H9 Delta"));
            Assert.Equal(new[] { "Senha Redefinida com sucesso! Foi enviado um e-mail para senha@h9.local" },
                navegador.Clicar(lista, "PageToolbar", "Senha").Alertas);

            // The SMTP receiver writes every received message to this log under the test root.
            var log = File.ReadAllText(Path.Combine(BancoFixture.Raiz, "run", "aiosmtpd.log"));
            // `LastIndexOf` jumps to the newest message for this recipient. The body is the base64
            // block between the blank line and the END marker. If no message for the recipient
            // exists, `Substring` gets -1 and throws.
            var corpo = Regex.Match(log.Substring(log.LastIndexOf("To: senha@h9.local")), "\n\n([A-Za-z0-9+/=\n]+)\n-+ END").Groups[1].Value;
            // The decoded body holds the new password after "Nova Senha: ".
            var senha = Regex.Match(Encoding.UTF8.GetString(Convert.FromBase64String(corpo)), "Nova Senha: (\\S+)").Groups[1].Value;
            // The stored password is the MD5 of the mailed one. The final `true` makes the
            // comparison ignore case.
            Assert.Equal(senha.ToMD5(), site.Consultar<string>("SELECT SENHA FROM RECPOS_USUARIO WHERE CPFCNPJ = '90512340587'").Single(), true);

            // Sem os parâmetros do e-mail a senha gravada fica a mesma.
            site.SemParametro("RecuperacaoSenhaSMTP", () =>
            {
                // A new login inside the block, while the e-mail parameter is missing.
                var outro = site.Entrar();
                lista = outro.Clicar(outro.Abrir("/UsuarioAgente"), "PageToolbar", "Atualizar", ("ddlIdAgente", "H9 Delta"));
                Assert.Contains("Funcionalidade indisponível", outro.Clicar(lista, "PageToolbar", "Senha").Alertas.Single());
            });
            // The hash is still that of the mailed password, so the refused reset wrote nothing.
            Assert.Equal(senha.ToMD5(), site.Consultar<string>("SELECT SENHA FROM RECPOS_USUARIO WHERE CPFCNPJ = '90512340587'").Single(), true);
        }
    }
}
