using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Dapper;
using Npgsql;
using Xunit;

namespace ObroLor.Backoffice.Tests.Web
{
    /// <summary>
    /// Sobe o site uma vez para a coleção "Web": para o que scripts/start.sh subiu, apaga o banco do
    /// Web.config (start.sh o recria de sql/) e sobe tudo de novo; cria o usuário de testes com todos
    /// os direitos. Ao fim, para o site.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        public const string Endereco = "http://127.0.0.1:8080";
        public const string Login = "web", Senha = "web123";

        public string ConnectionString { get; } = Regex.Match(File.ReadAllText(Path.Combine(BancoFixture.Raiz,
            "ObroLor.Backoffice.Web", "src", "Web.config")), "connectionString=\"([^\"]+)\"").Groups[1].Value;

        public SiteFixture()
        {
            Bash("scripts/stop.sh");
            var builder = new NpgsqlConnectionStringBuilder(ConnectionString);
            var banco = builder.Database;
            builder.Database = "postgres";
            using (var conexao = new NpgsqlConnection(builder.ConnectionString))
                conexao.Execute("DROP DATABASE IF EXISTS " + banco + " WITH (FORCE)");
            Bash("scripts/start.sh");
            CriarUsuario(Login, Senha);
        }

        public void Dispose() => Bash("scripts/stop.sh");

        static void Bash(string script)
        {
            using (var processo = Process.Start(new ProcessStartInfo("bash", script) { WorkingDirectory = BancoFixture.Raiz, UseShellExecute = false }))
            {
                processo.WaitForExit();
                if (processo.ExitCode != 0) throw new Exception(script + " terminou com " + processo.ExitCode);
            }
        }

        public void Executar(string sql, object parametros = null)
        {
            using (var conexao = new NpgsqlConnection(ConnectionString)) conexao.Execute(sql, parametros);
        }

        public List<T> Consultar<T>(string sql, object parametros = null)
        {
            using (var conexao = new NpgsqlConnection(ConnectionString)) return conexao.Query<T>(sql, parametros).ToList();
        }

        /// <summary>
        /// Usuário ativo ou não, com e-mail login@teste.local e nome "Usuario login", com acesso às rotas
        /// dadas e aos seus grupos de menu, ou a tudo quando não há rotas.
        /// </summary>
        public void CriarUsuario(string login, string senha, int situacao = 1, params string[] urls) => Executar(
            "WITH U AS (INSERT INTO USUARIO (IDUSUARIO, LOGIN, SENHA, NOMECOMPLETO, EMAIL, SITUACAO, ALTSENHAPRXLOGIN)" +
            " SELECT COALESCE(MAX(IDUSUARIO), 0) + 1, :login, UPPER(MD5(:senha)), 'Usuario ' || :login, :login || '@teste.local', :situacao, 0 FROM USUARIO RETURNING IDUSUARIO)" +
            " INSERT INTO USUARIOACESSO (IDEMPRESA, IDUSUARIO, IDITEMACESSO, PERMITEVIS, PERMITEINC, PERMITEALT, PERMITEEXC)" +
            " SELECT 1, U.IDUSUARIO, I.IDITEMACESSO, 1, 1, 1, 1 FROM U, ITEMACESSO I" +
            " WHERE :todos OR I.URL = ANY(:urls) OR I.IDITEMACESSO IN (SELECT IDPERMISSAOPAI FROM ITEMACESSO WHERE URL = ANY(:urls))",
            new { login, senha, situacao, todos = urls.Length == 0, urls });

        /// <summary>
        /// Roda a ação com o parâmetro dado vazio no Web.config do site e depois devolve o arquivo. A cada
        /// troca o site recarrega e perde as sessões: espera isso, com um navegador que entrou antes.
        /// </summary>
        public void SemParametro(string chave, Action acao)
        {
            var arquivo = Path.Combine(BancoFixture.Raiz, "ObroLor.Backoffice.Web", "src", "Web.config");
            var original = File.ReadAllBytes(arquivo);
            Recarregar(() => File.WriteAllText(arquivo, Regex.Replace(File.ReadAllText(arquivo), "(key=\"" + chave + "\" value=\")[^\"]*", "$1")));
            try { acao(); }
            finally { Recarregar(() => File.WriteAllBytes(arquivo, original)); }
        }

        void Recarregar(Action trocar)
        {
            var navegador = Entrar();
            trocar();
            for (int i = 0; i < 60 && navegador.Abrir("/Home").Url.AbsolutePath == "/Home"; i++) Thread.Sleep(500);
        }

        /// <summary>Navegador que passou pela tela de login com esse usuário (o de testes, se nenhum).</summary>
        public Navegador Entrar(string login = Login, string senha = Senha)
        {
            var navegador = new Navegador();
            var pagina = navegador.Postback(navegador.Abrir("/Login"), "SignInButton", null, ("txtLogin", login), ("txtSenha", senha));
            if (pagina.Alertas.Any()) throw new InvalidOperationException(string.Join(" ", pagina.Alertas));
            return navegador;
        }
    }

    [CollectionDefinition("Web")]
    public class WebCollection : ICollectionFixture<SiteFixture>
    {
    }
}
