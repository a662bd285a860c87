/*
 * Tests the login page: refused logins, the admin's forced password change on first login, the
 * remembered login and its reset, and the forgotten-password e-mail. `Logar` opens /Login and
 * posts the sign-in button with the given fields, usually in a new `Navegador` so that nothing
 * from an earlier login carries over. `DiasLicenca` counts the days from today to a fixed date; it
 * decides whether the first-login test expects the expiry alert or the days-left warning.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace ObroLor.Backoffice.Tests.Web
{
    [Collection("Web")]
    public class LoginTests
    {
        readonly SiteFixture site;

        public LoginTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>Dias de licença que o Login calcula (data fixa no código).</summary>
        public static readonly int DiasLicenca = (new DateTime(2026, 12, 31) - DateTime.Today).Days;

        /// <summary>
        /// Posting null for the remember checkbox leaves it unmarked.
        /// </summary>
        static Pagina Logar(Navegador navegador, string login, string senha, bool lembrar = false) =>
            navegador.Postback(navegador.Abrir("/Login"), "SignInButton", null, ("txtLogin", login), ("txtSenha", senha), ("RememberMeCheckBox", lembrar ? "on" : null));

        [Theory]
        [InlineData("errada", 1, "Login ou Senha inválidos!")]
        [InlineData("certa", 0, "Usuário Inativo!")]
        public void LoginRecusado(string senha, int situacao, string alerta)
        {
            // The third argument is the user's situation: 1 with a wrong password gives the
            // credentials alert, and 0 with the right password gives the inactive-user alert.
            site.CriarUsuario("recusado" + situacao, "certa", situacao);
            var pagina = Logar(new Navegador(), "recusado" + situacao, senha);
            Assert.Equal(new[] { alerta }, pagina.Alertas);
            // A refused login stays on /Login.
            Assert.Equal("/Login", pagina.Url.AbsolutePath);
        }

        [Fact]
        public void PrimeiroLoginDoAdminTrocaASenhaEChegaAoInicio()
        {
            var navegador = new Navegador();
            var pagina = Logar(navegador, "admin", "admin");
            // When the licence date has passed, the count is negative. Only the expiry alert is
            // checked, and the test ends there.
            if (DiasLicenca < 0)
            {
                Assert.Equal(new[] { "ATENÇÃO: A LICENÇA DE USO DO SISTEMA EXPIROU, CONTATE O FORNECEDOR PARA A SUA RENOVAÇÃO." }, pagina.Alertas);
                return;
            }
            // With its initial password, the admin is sent to change it before going anywhere
            // else.
            Assert.Equal("/AlterarSenha.aspx", pagina.Url.AbsolutePath);

            // Different password and confirmation values are refused first. The same value is then
            // accepted.
            pagina = navegador.Clicar(pagina, "menuToolbar", "Confirmar", ("txtSenha", "nova1"), ("txtConfirmar", "nova2"));
            Assert.Equal(new[] { "Confirmação de senha inválida!" }, pagina.Alertas);
            pagina = navegador.Clicar(pagina, "menuToolbar", "Confirmar", ("txtSenha", "nova1"), ("txtConfirmar", "nova1"));
            Assert.Equal(new[] { "Senha alterada com sucesso!" }, pagina.Alertas);

            pagina = navegador.Abrir("/");
            Assert.Contains(">Administrador Sistema</span>", pagina.Html);
            // The warning appears only when 30 or fewer days remain. For example, 12 days shows
            // "expira em 12 dia(s)" and 45 shows nothing.
            Assert.Equal(DiasLicenca <= 30, pagina.Html.Contains("expira em " + DiasLicenca + " dia(s)"));
            // The menu must list the admin's visible, non-empty URLs, ordered by parent item and
            // then by sequence.
            Assert.Equal(site.Consultar<string>("SELECT I.URL FROM USUARIOACESSO A JOIN ITEMACESSO I ON I.IDITEMACESSO = A.IDITEMACESSO" +
                " WHERE A.IDUSUARIO = 1 AND I.EXIBEMENU = 1 AND I.URL <> '' ORDER BY I.IDPERMISSAOPAI, I.SEQUENCIA"), NavegacaoTests.Menu(pagina));

            // Once the password has changed, a fresh login goes straight to Default.aspx.
            Assert.Equal("/Default.aspx", Logar(new Navegador(), "admin", "nova1").Url.AbsolutePath);
        }

        [Fact]
        public void LembrarGuardaOLoginETrocarLoginEsquece()
        {
            site.CriarUsuario("lembrado", "senha1");
            var navegador = new Navegador();
            // Marks the remember checkbox. The test then depends only on what the same browser
            // keeps.
            Logar(navegador, "lembrado", "senha1", lembrar: true);

            var pagina = navegador.Abrir("/Login");
            // With a remembered login the text field is not rendered, and the name is shown
            // instead. Posting only the password is enough to sign in.
            Assert.Null(pagina.Valor("txtLogin"));
            Assert.Contains(">lembrado</span>", pagina.Html);
            Assert.Equal("/Default.aspx", navegador.Postback(pagina, "SignInButton", null, ("txtSenha", "senha1")).Url.AbsolutePath);

            // TrocarLogin brings the login field back empty. Reopening /Login shows it still
            // empty, so the remembered login was dropped.
            Assert.Equal("", navegador.Postback(navegador.Abrir("/Login"), "TrocarLogin", null).Valor("txtLogin"));
            Assert.Equal("", navegador.Abrir("/Login").Valor("txtLogin"));
        }

        [Fact]
        public void EsqueciASenhaMandaUmaNovaPorEmail()
        {
            site.CriarUsuario("esquecido", "antiga");
            var navegador = new Navegador();
            // Asks for a new password for the user. The alert shows the address the message was
            // sent to.
            var pagina = navegador.Postback(navegador.Abrir("/Login"), "btnEsqueciSenha", null, ("txtLogin", "esquecido"));
            Assert.Equal(new[] { "A nova senha foi enviada para o email: esquecido@teste.local" }, pagina.Alertas);

            // O receptor imprime cada mensagem com o corpo em base64.
            var senha = Regex.Matches(File.ReadAllText(Path.Combine(BancoFixture.Raiz, "run", "aiosmtpd.log")), @"\n\n([A-Za-z0-9+/=\s]+?)\n-+ END MESSAGE")
                .Cast<Match>().Select(m => Regex.Match(Encoding.UTF8.GetString(Convert.FromBase64String(m.Groups[1].Value)), @"Login: esquecido\s+Nova Senha: (\w+)"))
                .Last(m => m.Success).Groups[1].Value;
            // The mailed password signs in but leads to the forced password change.
            Assert.Equal("/AlterarSenha.aspx", Logar(new Navegador(), "esquecido", senha).Url.AbsolutePath);

            // Sem os parâmetros do e-mail a nova senha não chegaria: a senha fica a mesma.
            site.SemParametro("RecuperacaoSenhaSMTP", () => Assert.Contains("Funcionalidade indisponível",
                navegador.Postback(navegador.Abrir("/Login"), "btnEsqueciSenha", null, ("txtLogin", "esquecido")).Alertas.Single()));
            // The refused second request left the mailed password valid.
            Assert.Equal("/AlterarSenha.aspx", Logar(new Navegador(), "esquecido", senha).Url.AbsolutePath);
        }
    }
}
