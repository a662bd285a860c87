/*
 * Reads an agent's current-account movements from RECPOS_AGENTE_MOV. Obter lists the rows dated
 * within a period, and ObterSaldo sums every row dated before a given moment. Because Obter's
 * start is inclusive and ObterSaldo's cut-off is strict, ObterSaldo(inicio) is the opening balance
 * for the list Obter(inicio, fim) returns. Each method opens its own connection through
 * ObterConexao and closes it in finally.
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
    /// Lançamentos da conta corrente dos agentes (RECPOS_AGENTE_MOV).
    /// </summary>
    public class MovimentoRepository : RepositorioBase, IMovimentoRepository
    {
        /// <summary>
        /// Both ends of the date range are inclusive. Ordering by MOV_ID after DATAMOV keeps
        /// movements with the same date in a fixed order.
        /// </summary>
        public IEnumerable<AgenteContaCorrente> Obter(DateTime inicio, DateTime fim, int agente_Id)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "SELECT MOV_ID, DATAMOV, HISTORICO, VALOR FROM RECPOS_AGENTE_MOV" +
                                 " WHERE AGENTE_ID = :agente_Id AND DATAMOV BETWEEN :inicio AND :fim ORDER BY DATAMOV, MOV_ID";
                // Dapper buffers the rows by default, so the sequence is complete before finally
                // closes the connection.
                return conexao.Query<AgenteContaCorrente>(comando, new { agente_Id, inicio, fim });
            }
            catch (Exception erro)
            {
                // Any failure is rethrown as a plain Exception that carries only the original
                // message, so callers see no provider-specific exception type.
                throw new Exception(erro.Message);
            }
            finally
            {
                conexao.Close();
                conexao.Dispose();
            }
        }

        public decimal ObterSaldo(DateTime data, int agente_Id)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                // The strict < leaves out movements dated exactly at data. With earlier rows of
                // 100 and -30 the result is 70, and with no earlier rows COALESCE turns the NULL
                // sum into 0.
                string comando = "SELECT COALESCE(SUM(VALOR),0) FROM RECPOS_AGENTE_MOV WHERE AGENTE_ID = :agente_Id AND DATAMOV < :data";
                return conexao.ExecuteScalar<decimal>(comando, new { agente_Id, data });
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
