/*
 * Lists cash sessions with filters on opening date, agent type, agent, user and status. Each
 * session is joined to its user, the user's agent, the agent type and the agent's person name. The
 * SQL uses PostgreSQL array functions and casts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Dapper;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Data.Repository
{
    /// <summary>
    /// Sessões de caixa (RECPOS_CAIXA); o agente é o do usuário do caixa.
    /// </summary>
    public class CaixaRepository : RepositorioBase, ICaixaRepository
    {
        public IEnumerable<Caixas> Obter(DateTime dataIni, DateTime dataFin, string agenteTipos, string agentes, string usuarios, int? situacao)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                // Inner joins drop sessions whose user, agent, type or person row is missing.
                // BETWEEN includes both ends, so a dataFin at midnight leaves out later times that
                // day. Each list filter is a comma-separated id string split into a numeric array:
                // "3,7" matches ids 3 and 7, null disables the filter, and a non-numeric item
                // makes the cast fail.
                string comando = "SELECT C.CAIXA_ID, TP.NOME AS AGENTETIPO, P.NOMEPESSOA AS AGENTE, U.NOME AS USUARIO, C.DATAABERTURA, C.DATAFECHAMENTO, C.VALOR, C.SITUACAO" +
                                    " FROM RECPOS_CAIXA C" +
                                    " INNER JOIN RECPOS_USUARIO U ON C.USUARIO_ID = U.USUARIO_ID" +
                                    " INNER JOIN RECPOS_AGENTE A ON U.AGENTE_ID = A.AGENTE_ID" +
                                    " INNER JOIN RECPOS_AGENTETIPO TP ON A.AGENTETIPO_ID = TP.AGENTETIPO_ID" +
                                    " INNER JOIN PESSOA P ON A.IDPESSOA = P.IDPESSOA" +
                                    " WHERE C.DATAABERTURA BETWEEN :dataIni AND :dataFin" +
                                    " AND (:agenteTipos IS NULL OR A.AGENTETIPO_ID = ANY(STRING_TO_ARRAY(:agenteTipos, ',')::NUMERIC[]))" +
                                    " AND (:agentes IS NULL OR A.AGENTE_ID = ANY(STRING_TO_ARRAY(:agentes, ',')::NUMERIC[]))" +
                                    " AND (:usuarios IS NULL OR C.USUARIO_ID = ANY(STRING_TO_ARRAY(:usuarios, ',')::NUMERIC[]))" +
                                    " AND (:situacao IS NULL OR C.SITUACAO = :situacao)" +
                                    " ORDER BY C.DATAABERTURA";
                // situacao null likewise means any status; rows are buffered before the connection
                // closes in finally.
                return conexao.Query<Caixas>(comando, new { dataIni, dataFin, agenteTipos, agentes, usuarios, situacao });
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
