/*
 * Stores and looks up the users belonging to agents in RECPOS_USUARIO, each user linked to an
 * agent through AGENTE_ID. Inclusion locks the table in a transaction, takes the next id from
 * ObterProximoId and writes it onto the passed object before the insert. Updates and deletes
 * address a user by USUARIO_ID. The lookups by id, CPF/CNPJ, mobile number or e-mail share one
 * column list and join the agent's person to fill AGENTE with that person's name; they return the
 * first match or null. Each method opens its own connection through ObterConexao and closes and
 * disposes it in a finally block, rethrowing failures as a plain Exception that holds only the
 * message.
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
    public class AgenteUsuarioRepository : RepositorioBase, IAgenteUsuarioRepository
    {

        public void Incluir(AgenteUsuarios usuario)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                // The key is taken from ObterProximoId on a separate connection before the insert,
                // while this transaction holds the table against other inserts until the commit,
                // so two inclusions never take the same id. It is written back onto the passed
                // object, so the caller can read the new id after Incluir returns.
                IDbTransaction transacao = conexao.BeginTransaction();
                // Locking comes before ObterProximoId. A second Incluir therefore waits on its own
                // LOCK TABLE until this commit, and then reads a MAX that already counts this row.
                conexao.Execute("LOCK TABLE RECPOS_USUARIO IN EXCLUSIVE MODE", null, transacao);
                usuario.Usuario_Id = ObterProximoId();
                // AGENTE_ID is stored as the caller set it. SENHA and TOKEN are written exactly as
                // they arrive on the object, with no transformation in this method.
                string comando = "INSERT INTO RECPOS_USUARIO (USUARIO_ID, NOME, CPFCNPJ, EMAIL, CELULAR, SENHA, TOKEN, ATIVO, AGENTE_ID) " +
                                                    "VALUES (:usuario_Id, :nome, :cpfcnpj, :email, :celular, :senha, :token, :ativo, :agente_Id)";
                conexao.Execute(comando
                                , new {usuario.Usuario_Id
                                        , usuario.Nome
                                        , usuario.CPFCNPJ
                                        , usuario.Email
                                        , usuario.Celular
                                        , usuario.Senha
                                        , usuario.Token
                                        , usuario.Ativo
                                        , usuario.Agente_Id }, transacao);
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
        /// Rewrites the name, document, contacts, SENHA, TOKEN and ATIVO for the matching
        /// USUARIO_ID. AGENTE_ID is not in the SET list, so a user keeps the same agent through
        /// this method. An unknown id updates zero rows, and because that count is ignored, no
        /// error results.
        /// </summary>
        public void Alterar(AgenteUsuarios usuario)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "UPDATE RECPOS_USUARIO SET NOME = :nome, CPFCNPJ = :cpfcnpj, EMAIL = :email, CELULAR = :celular, SENHA = :senha, TOKEN = :token, ATIVO = :ativo " +
                                                    "WHERE USUARIO_ID = :usuario_Id";
                conexao.Execute(comando
                                , new { usuario.Nome
                                        , usuario.CPFCNPJ
                                        , usuario.Email
                                        , usuario.Celular
                                        , usuario.Senha
                                        , usuario.Token
                                        , usuario.Ativo
                                        , usuario.Usuario_Id });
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
        /// Deletes by Usuario_Id only; a missing id is not an error.
        /// </summary>
        public void Excluir(AgenteUsuarios usuario)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "DELETE FROM RECPOS_USUARIO WHERE USUARIO_ID = :Usuario_Id";
                conexao.Execute(comando, new { usuario.Usuario_Id });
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
        /// Lists every user with the agent's person name as AGENTE, ordered by user name. Users
        /// whose agent, or whose agent's person, is missing are excluded by the inner joins. Dapper
        /// buffers the rows by default, so the list can still be enumerated after the finally
        /// disposes the connection.
        /// </summary>
        public IEnumerable<AgenteUsuarios> ObterAll()
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "SELECT U.USUARIO_ID, U.NOME, U.CPFCNPJ, U.EMAIL, U.CELULAR, U.SENHA, U.TOKEN, U.ATIVO, U.AGENTE_ID, " +
                                 "PA.NOMEPESSOA AS AGENTE" +
                                    " FROM RECPOS_USUARIO U" +
                                    " INNER JOIN RECPOS_AGENTE A ON U.AGENTE_ID = A.AGENTE_ID" +
                                    " INNER JOIN PESSOA PA ON A.IDPESSOA = PA.IDPESSOA" +
                                    " ORDER BY U.NOME";
                return conexao.Query<AgenteUsuarios>(comando);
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
        /// Returns one agent's users ordered by name. An agent with no users gives an empty
        /// sequence, not null.
        /// </summary>
        public IEnumerable<AgenteUsuarios> ObterByAgente(int agente_id)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "SELECT U.USUARIO_ID, U.NOME, U.CPFCNPJ, U.EMAIL, U.CELULAR, U.SENHA, U.TOKEN, U.ATIVO, U.AGENTE_ID, " +
                                 "PA.NOMEPESSOA AS AGENTE" +
                                    " FROM RECPOS_USUARIO U" +
                                    " INNER JOIN RECPOS_AGENTE A ON U.AGENTE_ID = A.AGENTE_ID" +
                                    " INNER JOIN PESSOA PA ON A.IDPESSOA = PA.IDPESSOA" +
                                    " WHERE U.AGENTE_ID = :agente_Id ORDER BY U.NOME";
                return conexao.Query<AgenteUsuarios>(comando, new {agente_Id = agente_id });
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
        /// Looks up one user by id. When no row matches it returns null, which callers must test
        /// before use.
        /// </summary>
        public AgenteUsuarios Obter(int usuario_id)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "SELECT U.USUARIO_ID, U.NOME, U.CPFCNPJ, U.EMAIL, U.CELULAR, U.SENHA, U.TOKEN, U.ATIVO, U.AGENTE_ID, " +
                                 "PA.NOMEPESSOA AS AGENTE" +
                                    " FROM RECPOS_USUARIO U" +
                                    " INNER JOIN RECPOS_AGENTE A ON U.AGENTE_ID = A.AGENTE_ID" +
                                    " INNER JOIN PESSOA PA ON A.IDPESSOA = PA.IDPESSOA" +
                                    " WHERE U.USUARIO_ID = :usuario_id ORDER BY U.NOME";
                var retorno = conexao.Query<AgenteUsuarios>(comando, new {usuario_id = usuario_id });
                // Any and First both run over the buffered list, so the query is executed only
                // once.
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
        /// Matches CPFCNPJ by exact equality and applies no formatting to the argument, so a value
        /// written with punctuation does not match one stored without it. When several users share
        /// the value, the ORDER BY makes the user whose name sorts first the result; when none
        /// match, it returns null.
        /// </summary>
        public AgenteUsuarios ObterByCpfCnpj(string cpfCnpj)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "SELECT U.USUARIO_ID, U.NOME, U.CPFCNPJ, U.EMAIL, U.CELULAR, U.SENHA, U.TOKEN, U.ATIVO, U.AGENTE_ID, " +
                                 "PA.NOMEPESSOA AS AGENTE" +
                                    " FROM RECPOS_USUARIO U" +
                                    " INNER JOIN RECPOS_AGENTE A ON U.AGENTE_ID = A.AGENTE_ID" +
                                    " INNER JOIN PESSOA PA ON A.IDPESSOA = PA.IDPESSOA" +
                                    " WHERE U.CPFCNPJ = :cpfCnpj ORDER BY U.NOME";
                var retorno = conexao.Query<AgenteUsuarios>(comando, new { cpfCnpj = cpfCnpj });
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
        /// Applies the same exact-match rule as ObterByCpfCnpj to CELULAR. If two users share a
        /// number, the one whose name sorts first is returned.
        /// </summary>
        public AgenteUsuarios ObterByCelular(string celular)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "SELECT U.USUARIO_ID, U.NOME, U.CPFCNPJ, U.EMAIL, U.CELULAR, U.SENHA, U.TOKEN, U.ATIVO, U.AGENTE_ID, " +
                                 "PA.NOMEPESSOA AS AGENTE" +
                                    " FROM RECPOS_USUARIO U" +
                                    " INNER JOIN RECPOS_AGENTE A ON U.AGENTE_ID = A.AGENTE_ID" +
                                    " INNER JOIN PESSOA PA ON A.IDPESSOA = PA.IDPESSOA" +
                                    " WHERE U.CELULAR = :celular ORDER BY U.NOME";
                var retorno = conexao.Query<AgenteUsuarios>(comando, new { celular = celular });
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
        /// Applies the same exact-match rule to EMAIL, passing the argument to the query unchanged.
        /// It returns the first user by name, or null when none match.
        /// </summary>
        public AgenteUsuarios ObterByEmail(string email)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "SELECT U.USUARIO_ID, U.NOME, U.CPFCNPJ, U.EMAIL, U.CELULAR, U.SENHA, U.TOKEN, U.ATIVO, U.AGENTE_ID, " +
                                 "PA.NOMEPESSOA AS AGENTE" +
                                    " FROM RECPOS_USUARIO U" +
                                    " INNER JOIN RECPOS_AGENTE A ON U.AGENTE_ID = A.AGENTE_ID" +
                                    " INNER JOIN PESSOA PA ON A.IDPESSOA = PA.IDPESSOA" +
                                    " WHERE U.EMAIL = :email ORDER BY U.NOME";
                var retorno = conexao.Query<AgenteUsuarios>(comando, new { email = email });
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
        /// The next user id is the highest USUARIO_ID plus one, read on a separate connection
        /// outside the caller's transaction. An empty table gives 0 + 1 = 1. With ids 5 and 9
        /// present it gives 10, so gaps left by deletions are not refilled; but if id 9 is deleted,
        /// the next id is 9 again.
        /// </summary>
        private Decimal ObterProximoId()
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "SELECT COALESCE(MAX(U.USUARIO_ID),0) + 1 as Proximo_Id FROM RECPOS_USUARIO U ";
                var retorno = conexao.Query<Sequencia>(comando);
                // The aggregate returns one row even when the table is empty, so First always
                // finds a row. Proximo_Id is read as a Decimal and handed back to Incluir.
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
