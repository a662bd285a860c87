/*
 * Tests UsuarioService on the seeded database. It covers login with a user name and a password
 * hash, the access rights of the seeded admin, and password recovery and change. It also covers
 * the broken rules that raise DomainException. Valor reads single values with Dapper from tables
 * that the service does not return, such as the action log.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Security;
using Dapper;
using Npgsql;
using ObroLor.Backoffice.Business.Services;
using ObroLor.Backoffice.Core.Exceptions;
using ObroLor.Backoffice.Data.Repository;
using Xunit;

namespace ObroLor.Backoffice.Tests.Cadastro
{
    [Collection("Banco")]
    public class UsuarioServiceTests
    {
        private readonly BancoFixture _banco;
        private readonly UsuarioService _servico = new UsuarioService(new UsuarioRepository());

        public UsuarioServiceTests(BancoFixture banco)
        {
            _banco = banco;
        }

        /// <summary>
        /// The service receives passwords already hashed, so each test hashes with the MD5 option
        /// of FormsAuthentication before calling it.
        /// </summary>
        private static string Hash(string senha) => FormsAuthentication.HashPasswordForStoringInConfigFile(senha, "MD5");

        private T Valor<T>(string sql)
        {
            using (var conexao = new NpgsqlConnection(_banco.ConnectionString)) return conexao.ExecuteScalar<T>(sql);
        }

        [Fact]
        public void Autenticar_admin_do_seed_so_com_a_senha_certa()
        {
            // Relies on the seed scripts run by BancoFixture to create user "admin" with id 1 and
            // this password, flagged to change it at next login.
            var usuario = _servico.Autenticar("admin", Hash("admin"));

            Assert.Equal(1, usuario.IdUsuario);
            Assert.Equal("admin@localhost", usuario.Email);
            Assert.Equal(2, usuario.NomeCompleto.Split(' ').Length);
            Assert.Equal(1, usuario.Situacao);
            Assert.Equal(1, usuario.AltSenhaPrxLogin);
            // A wrong password and an unknown user both give null, not an exception.
            Assert.Null(_servico.Autenticar("admin", Hash("errada")));
            Assert.Null(_servico.Autenticar("ninguem", Hash("admin")));
        }

        [Fact]
        public void ObterDireitos_do_admin_cobrem_todas_as_rotas_e_botoes_e_so_o_modulo()
        {
            // Grants admin an item of another module code ('XX'), so the test can check that
            // rights are filtered by the third argument of ObterDireitos.
            _banco.Executar("INSERT INTO ITEMACESSO VALUES (9001, 'Outro módulo', 1, 1, NULL, '/Outro', 1, 1, NULL, 'XX');" +
                            "INSERT INTO USUARIOACESSO VALUES (1, 1, 9001, 1, 1, 1, 1)");

            var direitos = _servico.ObterDireitos(1, 1, "RF");

            // Takes the second string of each MapPageRoute call in RouterConfig.cs as a route;
            // MapPageRoute("x", "TransacaoCT", …) gives "/TransacaoCT", and each route must have a
            // right for admin.
            var rotas = Regex.Matches(System.IO.File.ReadAllText(System.IO.Path.Combine(BancoFixture.Raiz,
                            "ObroLor.Backoffice.Web", "src", "Configuration", "RouterConfig.cs")), "MapPageRoute\\(\"[^\"]+\", \"([^\"]+)\"")
                        .Cast<Match>().Select(m => "/" + m.Groups[1].Value).ToList();
            Assert.NotEmpty(rotas);
            Assert.All(rotas, r => Assert.Contains(direitos, d => d.Url == r && d.TipoObj <= 1));
            Assert.Contains(direitos, d => d.Url == "/TransacaoCT" && d.TipoObj == 2 && d.NomeObj == "btnReembolsar");
            Assert.Contains(direitos, d => d.Url == "/TransacaoCT" && d.TipoObj == 2 && d.NomeObj == "btnVisualizarTef");
            // Five screens give admin a print button right.
            Assert.Equal(5, direitos.Count(d => d.NomeObj == "btnImprimir"));
            Assert.All(direitos, d => Assert.True(d.PermiteVis == 1 && d.PermiteInc == 1 && d.PermiteAlt == 1 && d.PermiteExc == 1));
            // Each menu entry with a URL must have its parent in the same list with a non-empty
            // description, so no menu entry is left without a parent.
            Assert.All(direitos.Where(d => d.ExibeMenu == 1 && d.Url != ""), d => Assert.Contains(direitos, p => p.IdItemAcesso == d.IdPermissaoPai && p.Descricao != ""));
            Assert.DoesNotContain(direitos, d => d.Url == "/Outro");
            // User 2 has no rights in the seed, so the list is empty, not null.
            Assert.Empty(_servico.ObterDireitos(2, 1, "RF"));
        }

        [Fact]
        public void RecuperarSenha_grava_a_nova_senha_pede_troca_e_AlterarSenha_a_desliga()
        {
            _banco.Executar("INSERT INTO USUARIO VALUES (9002, 'recupera', 'X', 'Usuario Recupera', 'recupera@localhost', 1, 0)");
            var novaSenha = _servico.NovaSenha();
            // NovaSenha gives a different value on each call.
            Assert.NotEqual(novaSenha, _servico.NovaSenha());

            // The asserts below show what this does: it stores the hash, sets the
            // change-at-next-login flag, and logs one ACAOSISTEMA row for the acting user 1, with
            // a description ending in the user name.
            var usuario = _servico.RecuperarSenha(1, 1, "127.0.0.1", "http://127.0.0.1/Login", "recupera", Hash(novaSenha));

            Assert.Equal("recupera@localhost", usuario.Email);
            Assert.Equal("Usuario Recupera", usuario.NomeCompleto);
            Assert.Equal(1, _servico.Autenticar("recupera", Hash(novaSenha)).AltSenhaPrxLogin);
            Assert.Equal(1L, Valor<long>("SELECT COUNT(*) FROM ACAOSISTEMA WHERE IDUSUARIO = 1 AND DESCRICAO LIKE '%recupera'"));

            // Changing the password replaces the hash and clears the flag, so the recovered
            // password stops working.
            _servico.AlterarSenha(1, 9002, "127.0.0.1", "http://127.0.0.1/AlterarSenha", 9002, "outra", Hash("outra"));

            Assert.Null(_servico.Autenticar("recupera", Hash(novaSenha)));
            Assert.Equal(0, _servico.Autenticar("recupera", Hash("outra")).AltSenhaPrxLogin);
        }

        [Fact]
        public void Regras_quebradas_levantam_DomainException()
        {
            // Recovery for an unknown user and a change to an empty password both raise
            // DomainException.
            Assert.Throws<DomainException>(() => _servico.RecuperarSenha(1, 1, "h", "u", "ninguem", Hash("x")));
            Assert.Throws<DomainException>(() => _servico.AlterarSenha(1, 1, "h", "u", 1, "", Hash("")));
            // Admin still logs in, so the failed change above left admin's password as it was.
            Assert.NotNull(_servico.Autenticar("admin", Hash("admin")));
        }
    }
}
