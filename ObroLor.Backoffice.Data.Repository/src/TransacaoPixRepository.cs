/*
 * Fetches the PIX payment row of a POS sale by its sale id from RECPOS_ATMTRANSACAO_PIX, on a
 * connection opened for the call and closed in finally.
 */
using System;
using System.Data;
using Dapper;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Data.Repository
{
    /// <summary>
    /// Pagamentos PIX das vendas do POS (RECPOS_ATMTRANSACAO_PIX).
    /// </summary>
    public class TransacaoPixRepository : RepositorioBase, ITransacaoPixRepository
    {
        public TransacoesPix Obter(decimal transacao_Id)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "SELECT ATMTRANSACAO_PIX_ID, TRANSACAO_ID, INTEGRACAO_ID, TX_ID FROM RECPOS_ATMTRANSACAO_PIX WHERE TRANSACAO_ID = :transacao_Id";
                // Returns null when the sale has no PIX row. If several rows share the id, the
                // query has no ORDER BY, so the database decides which one comes back.
                return conexao.QueryFirstOrDefault<TransacoesPix>(comando, new { transacao_Id });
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
