/*
 * Reads and writes agent types in RECPOS_AGENTETIPO with Dapper, opening a fresh connection in
 * each method and closing it in finally. Incluir first gets the next id from ObterProximoId, which
 * uses its own separate connection, then writes that id onto the passed object before inserting.
 * Every method rethrows any failure as a plain Exception that carries only the original message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Data.Repository
{
    /// <summary>
    /// Tipos de agente em RECPOS_AGENTETIPO.
    /// </summary>
    public class AgenteTipoRepository : RepositorioBase, IAgenteTipoRepository
    {

        public void Incluir(AgenteTipos agenteTipo)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                // The id is written onto the caller's object before the INSERT runs, so it remains
                // set even if the INSERT fails.
                agenteTipo.AgenteTipo_Id = ObterProximoId();
                string comando = "INSERT INTO RECPOS_AGENTETIPO (AGENTETIPO_ID, NOME, SITUACAO) VALUES (:agenteTipo_Id, :nome, :situacao)";
                conexao.Execute(comando, new { agenteTipo.AgenteTipo_Id, agenteTipo.Nome, agenteTipo.Situacao });
            }
            catch (Exception erro)
            {
                // Only the message is kept; the original exception type and inner exception are
                // not passed on.
                throw new Exception(erro.Message);
            }
            finally
            {
                // Close and Dispose run in finally, on success and on failure alike.
                conexao.Close();
                conexao.Dispose();
            }
        }

        public void Alterar(AgenteTipos agenteTipo)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "UPDATE RECPOS_AGENTETIPO SET NOME = :nome, SITUACAO = :situacao WHERE AGENTETIPO_ID = :agenteTipo_Id";
                // Matches on AgenteTipo_Id; an id with no row updates nothing and raises no error.
                conexao.Execute(comando, new { agenteTipo.Nome, agenteTipo.Situacao, agenteTipo.AgenteTipo_Id });
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
            finally
            {
                conexao.Close();
                conexao.Dispose();
            }
        }

        public void Excluir(AgenteTipos agenteTipo)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "DELETE FROM RECPOS_AGENTETIPO WHERE AGENTETIPO_ID = :agenteTipo_Id";
                // Deleting an id with no row affects nothing and does not throw.
                conexao.Execute(comando, new { agenteTipo.AgenteTipo_Id });
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
            finally
            {
                conexao.Close();
                conexao.Dispose();
            }
        }

        public IEnumerable<AgenteTipos> Obter()
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "SELECT AGENTETIPO_ID, NOME, SITUACAO FROM RECPOS_AGENTETIPO ORDER BY NOME";
                // Dapper buffers rows by default, so the list is fully read before finally closes
                // the connection.
                return conexao.Query<AgenteTipos>(comando);
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
            finally
            {
                conexao.Close();
                conexao.Dispose();
            }
        }

        /// <summary>
        /// Um a mais que o maior AGENTETIPO_ID, ou 1 com a tabela vazia.
        /// </summary>
        private Decimal ObterProximoId()
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                // With ids 1, 2 and 5 this returns 6. On an empty table COALESCE turns the null
                // MAX into 0, giving 1.
                string comando = "SELECT COALESCE(MAX(AGENTETIPO_ID),0) + 1 as Proximo_Id FROM RECPOS_AGENTETIPO ";
                var retorno = conexao.Query<Sequencia>(comando);
                // The aggregate always yields exactly one row, so First always has a row to read.
                return retorno.First().Proximo_Id;
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
            finally { conexao.Close(); conexao.Dispose(); }
        }
    }
}
