/*
 * Records a refund for a sale. Incluir inserts the refund row into RECPOS_TRANSACAO_REEMBOLSO and
 * marks the sale in RECPOS_TRANSACAO as refunded. Both statements go in one command text, sent
 * over a connection opened by ObterConexao and closed in finally.
 */
using System;
using System.Data;
using Dapper;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Business.Enums;

namespace ObroLor.Backoffice.Data.Repository
{
    /// <summary>
    /// Reembolsos das vendas (RECPOS_TRANSACAO_REEMBOLSO).
    /// </summary>
    public class TransacaoReembolsoRepository : RepositorioBase, ITransacaoReembolsoRepository
    {
        /// <summary>
        /// O id é o maior mais um e a data é a do banco. Os dois comandos vão num só envio, que o
        /// PostgreSQL executa numa transação implícita: ou gravam os dois ou nenhum.
        /// </summary>
        public void Incluir(TransacoesReembolso reembolso)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                // INSERT ... SELECT over an aggregate with no GROUP BY yields exactly one row even
                // on an empty table. The new id is therefore 1 when no refunds exist, and 42 when
                // the highest is 41. The :transacao_Id placeholder feeds both the INSERT and the
                // UPDATE.
                string comando = "INSERT INTO RECPOS_TRANSACAO_REEMBOLSO (REEMBOLSO_ID, TRANSACAO_ID, USUARIO_ID, DATAREEMBOLSO, AUTORIZACAO, DATAAUTORIZACAO, IDTRANSACAO, " +
                                 "INSTITUICAO, MODPAGAMENTO, NSUHOST, NSUSITEF, NUMEROCARTAO, INTEGRACAO_ID, TX_ID) " +
                                 "SELECT COALESCE(MAX(REEMBOLSO_ID),0) + 1, :transacao_Id, :usuario_Id, LOCALTIMESTAMP, :autorizacao, :dataAutorizacao, :idTransacao, " +
                                 ":instituicao, :modPagamento, :nsuHost, :nsuSitef, :numeroCartao, :integracao_ID, :tx_Id FROM RECPOS_TRANSACAO_REEMBOLSO; " +
                                 "UPDATE RECPOS_TRANSACAO SET REEMBOLSO = :sim WHERE TRANSACAO_ID = :transacao_Id";
                // sim carries SimNao.Sim sent as a short, and every other member comes straight
                // from reembolso. If no sale has the id, the UPDATE changes nothing and raises no
                // error. The affected-row count that Execute returns is discarded.
                conexao.Execute(comando
                                , new { reembolso.Transacao_Id
                                        , reembolso.Usuario_Id
                                        , reembolso.Autorizacao
                                        , reembolso.DataAutorizacao
                                        , reembolso.IdTransacao
                                        , reembolso.Instituicao
                                        , reembolso.ModPagamento
                                        , reembolso.NsuHost
                                        , reembolso.NsuSitef
                                        , reembolso.NumeroCartao
                                        , reembolso.Integracao_ID
                                        , reembolso.Tx_Id
                                        , sim = (short)SimNao.Sim });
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
