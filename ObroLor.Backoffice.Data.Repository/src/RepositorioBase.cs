using System.Configuration;
using System.Data;
using Npgsql;

namespace ObroLor.Backoffice.Data.Repository
{
    /// <summary>
    /// Base dos repositórios: abre a conexão PostgreSQL da connection string "ObroLor" da configuração.
    /// </summary>
    public abstract class RepositorioBase
    {
        protected IDbConnection ObterConexao()
        {
            var conexao = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["ObroLor"].ConnectionString);
            conexao.Open();
            return conexao;
        }
    }
}
