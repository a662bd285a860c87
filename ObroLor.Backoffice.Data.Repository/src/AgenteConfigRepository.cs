/*
 * Stores and reads the per-agent settings row in RECPOS_AGENTE_CFGT, addressed by AGENTE_ID. Every
 * method opens its own connection through ObterConexao, runs one Dapper command, and closes and
 * disposes that connection in a finally block, so no connection or state is shared between calls.
 * Database failures reach the caller as a plain Exception that holds only the original message,
 * without the original exception type or stack trace. The reads join the agent, its type and its
 * person, so the type name and person name come back alongside the settings.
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
    public class AgenteConfigRepository : RepositorioBase, IAgenteConfigRepository
    {

        /// <summary>
        /// Inserts one settings row. Dapper binds each property of the anonymous object as the
        /// parameter of the same name. Agente_Id comes from the caller as given, because no id is
        /// generated here.
        /// </summary>
        public void Incluir(AgentesConfigs configs)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "INSERT INTO RECPOS_AGENTE_CFGT (AGENTE_ID, PERCCOMISSAO, BOLVALMIN, BOLVALMAX, BOLALERTA, BOLBLOQ, BOLVENCTODIA, BOLVALORTX, CREDITOVALLIMITE, PAGBOLCAIXA) " +
                                 "VALUES (:agente_Id, :perccomissao, :bolvalmin, :bolvalmax, :bolalerta, :bolbloq, :bolvenctodia, :bolvalortx, :creditovallimite, :pagbolcaixa)";
                conexao.Execute(comando
                                , new { configs.Agente_Id
                                        , configs.PercComissao 
                                        , configs.BolValMin 
                                        , configs.BolValMax 
                                        , configs.BolAlerta 
                                        , configs.BolBloq
                                        , configs.BolVenctoDia
                                        , configs.BolValorTx
                                        , configs.CreditoValLimite
                                        , configs.PagBolCaixa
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
        /// Overwrites every settings column for the row whose AGENTE_ID matches. The affected-row
        /// count from Execute is discarded, so an id with no row updates nothing and raises no
        /// error.
        /// </summary>
        public void Alterar(AgentesConfigs configs)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "UPDATE RECPOS_AGENTE_CFGT SET PERCCOMISSAO = :perccomissao, BOLVALMIN = :bolvalmin, BOLVALMAX = :bolvalmax, BOLALERTA = :bolalerta, " +
                                    "BOLBLOQ = :bolbloq, BOLVENCTODIA = :bolvenctodia, BOLVALORTX = :bolvalortx, CREDITOVALLIMITE = :creditovallimite" +
                                    ", PAGBOLCAIXA = :pagbolcaixa" +
                                                    " WHERE AGENTE_ID = :agente_Id";
                conexao.Execute(comando
                                , new
                                {
                                    configs.PercComissao,
                                    configs.BolValMin,
                                    configs.BolValMax,
                                    configs.BolAlerta,
                                    configs.BolBloq,
                                    configs.BolVenctoDia,
                                    configs.BolValorTx,
                                    configs.CreditoValLimite,
                                    configs.PagBolCaixa,
                                    configs.Agente_Id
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
        /// Only Agente_Id is read from the passed object and the other settings are ignored.
        /// Deleting an id that has no row is not an error.
        /// </summary>
        public void Excluir(AgentesConfigs configs)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "DELETE FROM RECPOS_AGENTE_CFGT WHERE AGENTE_ID = :agente_Id";
                conexao.Execute(comando, new {configs.Agente_Id });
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
        /// Returns all settings rows ordered by person name. Rows whose agent, agent type or person
        /// is missing drop out through the inner joins. The left joins keep persons that have
        /// neither a PESSOAFISICA nor a PESSOAJURIDICA row, leaving NOMEFANTASIA and CPFCNPJ null.
        /// </summary>
        public IEnumerable<AgentesConfigs> Obter()
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                // CPFCNPJ comes from F.CPF when P.NATUREZA is 1 and from J.CNPJ for any other
                // value. For example, NATUREZA 2 with no PESSOAJURIDICA row yields null.
                string comando = "SELECT C.AGENTE_ID, A.AGENTETIPO_ID, T.NOME AS AGENTETIPO, A.IDPESSOA, P.NOMEPESSOA AS PESSOA, " +
                                 "J.NOMEFANTASIA, CASE WHEN P.NATUREZA = 1 THEN F.CPF ELSE J.CNPJ END AS CPFCNPJ, " +
                                 "C.PERCCOMISSAO, C.BOLVALMIN, C.BOLVALMAX, C.BOLALERTA, C.BOLBLOQ, C.BOLVENCTODIA, C.BOLVALORTX, C.CREDITOVALLIMITE, C.PAGBOLCAIXA" +
                                    " FROM RECPOS_AGENTE_CFGT C" +
                                    " INNER JOIN RECPOS_AGENTE A ON C.AGENTE_ID = A.AGENTE_ID" +
                                    " INNER JOIN RECPOS_AGENTETIPO T ON A.AGENTETIPO_ID = T.AGENTETIPO_ID" +
                                    " INNER JOIN PESSOA P ON A.IDPESSOA = P.IDPESSOA" +
                                    " LEFT JOIN PESSOAFISICA F ON P.IDPESSOA = F.IDPESSOA" +
                                    " LEFT JOIN PESSOAJURIDICA J ON P.IDPESSOA = J.IDPESSOA" +
                                    " ORDER BY P.NOMEPESSOA";
                // Dapper's Query buffers the rows by default, so the list is fully read before the
                // finally closes the connection, and the caller can still enumerate it afterwards.
                return conexao.Query<AgentesConfigs>(comando);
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
        /// Reads one agent's settings. This query leaves out NOMEFANTASIA and CPFCNPJ, so unlike in
        /// the list query those properties stay at their defaults here.
        /// </summary>
        public AgentesConfigs Obter(int agente_id)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "SELECT C.AGENTE_ID, A.AGENTETIPO_ID, T.NOME AS AGENTETIPO, A.IDPESSOA, P.NOMEPESSOA AS PESSOA, " +
                                 "C.PERCCOMISSAO, C.BOLVALMIN, C.BOLVALMAX, C.BOLALERTA, C.BOLBLOQ, C.BOLVENCTODIA, C.BOLVALORTX, C.CREDITOVALLIMITE, C.PAGBOLCAIXA" +
                                    " FROM RECPOS_AGENTE_CFGT C" +
                                    " INNER JOIN RECPOS_AGENTE A ON C.AGENTE_ID = A.AGENTE_ID" +
                                    " INNER JOIN RECPOS_AGENTETIPO T ON A.AGENTETIPO_ID = T.AGENTETIPO_ID" +
                                    " INNER JOIN PESSOA P ON A.IDPESSOA = P.IDPESSOA" +
                                    " WHERE C.AGENTE_ID = :agente_Id ORDER BY P.NOMEPESSOA";
                var retorno = conexao.Query<AgentesConfigs>(comando, new { agente_Id = agente_id });
                // Any and First both run over the buffered list, so the query is not executed
                // twice. When no row matches, the method returns null instead of throwing, and
                // callers must test for it.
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

        

    }
}
