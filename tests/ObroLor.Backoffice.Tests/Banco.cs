/*
 * Rebuilds the test database once per test run and lets tests run SQL against it. BancoFixture is
 * shared by every class in the "Banco" collection. Its constructor drops and recreates the
 * database named in the "ObroLor" connection string. It then runs each .sql script of the
 * repository project in path order. Raiz locates the solution folder so that tests and fixtures
 * can build paths to repository files.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using Npgsql;
using Xunit;

namespace ObroLor.Backoffice.Tests
{
    /// <summary>
    /// Recria o banco de testes a partir dos arquivos de ObroLor.Backoffice.Data.Repository/sql, uma vez por execução.
    /// </summary>
    public class BancoFixture
    {
        public static string Raiz
        {
            get
            {
                // Walks up from the test binaries folder until one holds ObroLor.Backoffice.sln;
                // past the drive root dir becomes null and the next check throws.
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "ObroLor.Backoffice.sln"))) dir = dir.Parent;
                return dir.FullName;
            }
        }

        public string ConnectionString => ConfigurationManager.ConnectionStrings["ObroLor"].ConnectionString;

        public BancoFixture()
        {
            var builder = new NpgsqlConnectionStringBuilder(ConnectionString);
            var nome = builder.Database;
            // The target database cannot be dropped from a connection to itself, so this step
            // connects to the postgres database; WITH (FORCE) ends other sessions still open on
            // the target.
            builder.Database = "postgres";
            using (var conexao = new NpgsqlConnection(builder.ConnectionString))
            {
                conexao.Open();
                Executar(conexao, "DROP DATABASE IF EXISTS " + nome + " WITH (FORCE)");
                Executar(conexao, "CREATE DATABASE " + nome);
            }
            using (var conexao = new NpgsqlConnection(ConnectionString))
            {
                conexao.Open();
                // Sorting the paths runs the scripts in file-name order, so a script that creates
                // what others use must sort before them.
                foreach (var arquivo in Directory.GetFiles(Path.Combine(Raiz, "ObroLor.Backoffice.Data.Repository", "sql"), "*.sql").OrderBy(a => a))
                    Executar(conexao, File.ReadAllText(arquivo));
            }
        }

        public void Executar(string sql)
        {
            // Opens a new connection for each call, so a test can seed rows without holding a
            // connection across its steps.
            using (var conexao = new NpgsqlConnection(ConnectionString))
            {
                conexao.Open();
                Executar(conexao, sql);
            }
        }

        static void Executar(NpgsqlConnection conexao, string sql)
        {
            using (var comando = new NpgsqlCommand(sql, conexao)) comando.ExecuteNonQuery();
        }
    }

    [CollectionDefinition("Banco")]
    public class BancoCollection : ICollectionFixture<BancoFixture>
    {
    }
}
