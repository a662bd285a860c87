/*
 * Maintains agent records in RECPOS_AGENTE, each tied to an agent type and a person, and reads
 * them back with the person's name, trade name and CPF or CNPJ. Inclusion is the only operation
 * that produces a key: it locks the table inside a transaction, computes the next id with
 * ObterProximoId and writes it onto the passed object before inserting. Every other method opens a
 * connection through ObterConexao, runs one Dapper command without a transaction, and closes and
 * disposes the connection in a finally block. Database errors reach callers as a plain Exception
 * carrying only the message text.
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
    public class AgenteRepository : RepositorioBase, IAgenteRepository
    {

        public void Incluir(Agentes agente)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                // The id is assigned on the passed object before the insert, the same way user ids
                // are assigned, with the table held against other inserts until the commit.
                IDbTransaction transacao = conexao.BeginTransaction();
                // The lock comes before ObterProximoId. A second Incluir therefore blocks on its
                // own LOCK TABLE until this transaction commits, and only then reads a MAX that
                // already includes this row.
                conexao.Execute("LOCK TABLE RECPOS_AGENTE IN EXCLUSIVE MODE", null, transacao);
                // The Decimal from ObterProximoId is written onto the caller's object and then
                // bound as :agente_Id in the insert below.
                agente.Agente_Id = ObterProximoId();
                string comando = "INSERT INTO RECPOS_AGENTE (AGENTE_ID, AGENTETIPO_ID, IDPESSOA, EMAIL, CELULAR, OBSERVACAO, SITUACAO) " +
                                                    "VALUES (:agente_Id, :agenteTipo_Id, :idPessoa, :email, :celular, :observacao, :situacao)";
                conexao.Execute(comando
                                , new { agente.Agente_Id, agente.AgenteTipo_Id, agente.IdPessoa, agente.Email, agente.Celular, agente.Observacao, agente.Situacao }, transacao);
                // The commit makes the new row visible and ends the table lock taken above.
                transacao.Commit();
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
        /// Rewrites the type, person, contact fields and SITUACAO for the matching AGENTE_ID. The
        /// count returned by Execute is ignored, so an unknown id changes nothing and raises no
        /// error.
        /// </summary>
        public void Alterar(Agentes agente)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "UPDATE RECPOS_AGENTE SET AGENTETIPO_ID = :agenteTipo_Id, IDPESSOA = :IdPessoa, EMAIL = :email, CELULAR = :Celular, OBSERVACAO = :Observacao, SITUACAO = :situacao" +
                                                    " WHERE AGENTE_ID = :agente_Id";
                conexao.Execute(comando
                                , new
                                {
                                    agente.AgenteTipo_Id,
                                    agente.IdPessoa,
                                    agente.Email,
                                    agente.Celular,
                                    agente.Observacao,
                                    agente.Situacao,
                                    agente.Agente_Id
                                });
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
        /// Deletes by Agente_Id only; no other field of the passed object is read.
        /// </summary>
        public void Excluir(Agentes agente)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "DELETE FROM RECPOS_AGENTE WHERE AGENTE_ID = :agente_Id";
                conexao.Execute(comando, new { agente.Agente_Id });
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
        /// Lists all agents ordered by person name. An agent whose type or person row is missing is
        /// left out by the inner joins. The buffered Dapper result stays readable after the finally
        /// disposes the connection.
        /// </summary>
        public IEnumerable<Agentes> Obter()
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "SELECT A.AGENTE_ID, A.AGENTETIPO_ID, T.NOME AS AGENTETIPO, A.IDPESSOA, P.NOMEPESSOA AS PESSOA, " +
                                 "J.NOMEFANTASIA, CASE WHEN P.NATUREZA = 1 THEN F.CPF ELSE J.CNPJ END AS CPFCNPJ, A.EMAIL, A.CELULAR, " +
                                 "A.OBSERVACAO, A.SITUACAO" +
                                    " FROM RECPOS_AGENTE A" +
                                    " INNER JOIN RECPOS_AGENTETIPO T ON A.AGENTETIPO_ID = T.AGENTETIPO_ID" +
                                    " INNER JOIN PESSOA P ON A.IDPESSOA = P.IDPESSOA" +
                                    " LEFT JOIN PESSOAFISICA F ON P.IDPESSOA = F.IDPESSOA" +
                                    " LEFT JOIN PESSOAJURIDICA J ON P.IDPESSOA = J.IDPESSOA" +
                                    " ORDER BY P.NOMEPESSOA ";
                return conexao.Query<Agentes>(comando);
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
        /// Uses the same columns and joins as the list, restricted to one AGENTE_ID. It returns the
        /// first row, or null when nothing matches.
        /// </summary>
        public Agentes Obter(int id)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "SELECT A.AGENTE_ID, A.AGENTETIPO_ID, T.NOME AS AGENTETIPO, A.IDPESSOA, P.NOMEPESSOA AS PESSOA, " +
                                 "J.NOMEFANTASIA, CASE WHEN P.NATUREZA = 1 THEN F.CPF ELSE J.CNPJ END AS CPFCNPJ, A.EMAIL, A.CELULAR, " +
                                 "A.OBSERVACAO, A.SITUACAO" +
                                    " FROM RECPOS_AGENTE A" +
                                    " INNER JOIN RECPOS_AGENTETIPO T ON A.AGENTETIPO_ID = T.AGENTETIPO_ID" +
                                    " INNER JOIN PESSOA P ON A.IDPESSOA = P.IDPESSOA" +
                                    " LEFT JOIN PESSOAFISICA F ON P.IDPESSOA = F.IDPESSOA" +
                                    " LEFT JOIN PESSOAJURIDICA J ON P.IDPESSOA = J.IDPESSOA" +
                                    " WHERE AGENTE_ID = :agente_Id ORDER BY P.NOMEPESSOA ";
                var retorno = conexao.Query<Agentes>(comando, new { agente_Id = id });
                if (retorno.Any())
                    return retorno.First();
                else
                    return null;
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
        /// Computes the next agent id as the highest AGENTE_ID plus one, on a connection of its
        /// own. An empty table gives COALESCE(NULL,0) + 1 = 1, and a highest id of 41 gives 42.
        /// </summary>
        private Decimal ObterProximoId()
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "SELECT COALESCE(MAX(AGENTE_ID),0) + 1 as Proximo_Id FROM RECPOS_AGENTE ";
                var retorno = conexao.Query<Sequencia>(comando);
                // The aggregate returns one row even when the table is empty, so First finds a row
                // and does not throw.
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
