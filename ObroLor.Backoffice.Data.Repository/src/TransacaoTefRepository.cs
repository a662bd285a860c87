/*
 * Fetches the card-payment row of a POS sale by its sale id from RECPOS_TRANSACAO_TEF, opening a
 * connection for the call and closing it in finally.
 */
using System;
using System.Data;
using Dapper;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Data.Repository
{
    /// <summary>
    /// Pagamentos com cartão das vendas do POS (RECPOS_TRANSACAO_TEF).
    /// </summary>
    public class TransacaoTefRepository : RepositorioBase, ITransacaoTefRepository
    {
        public TransacoesTef Obter(decimal transacao_Id)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "SELECT TRANSACAO_TEF_ID, TRANSACAO_ID, AUTORIZACAO, DATAAUTORIZACAO, IDTRANSACAO, INSTITUICAO, MODPAGAMENTO, NSUHOST, NSUSITEF, NUMEROCARTAO FROM RECPOS_TRANSACAO_TEF WHERE TRANSACAO_ID = :transacao_Id";
                // QueryFirstOrDefault gives null when no row matches. When several rows match it
                // returns only the first, in an order the query leaves unspecified.
                return conexao.QueryFirstOrDefault<TransacoesTef>(comando, new { transacao_Id });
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
