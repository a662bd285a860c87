/*
 * Reads sales and reconciles their payments. Both Obter overloads append their own WHERE and ORDER
 * BY to the shared Consulta. Each returned row is therefore one recharged card of a sale, carrying
 * the sale's header columns. Conciliar writes a payment id onto a sale whose card total matches.
 * Every method opens its own connection via ObterConexao and closes it in finally.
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
    /// Vendas (RECPOS_TRANSACAO), uma linha por cartão recarregado (RECPOS_TRANSACAO_CT). O agente é
    /// o do usuário que vendeu; vendas do aplicativo não têm usuário, agente nem dispositivo.
    /// </summary>
    public class TransacaoRepository : RepositorioBase, ITransacaoRepository
    {
        /// <summary>
        /// The INNER JOIN drops sales that have no card rows. The LEFT JOINs keep sales without a
        /// user, device or agent, and leave those columns null. Agent type and person are reached
        /// only through the selling user's agent.
        /// </summary>
        private const string Consulta = "SELECT CT.TRANSACAO_CT_ID, T.TRANSACAO_ID, T.DATATRANSACAO, T.CANAL, TP.NOME AS AGENTETIPO, P.NOMEPESSOA AS AGENTE, " +
                                        "U.NOME AS USUARIO, D.DESCRICAO AS DISPOSITIVO, T.MEIOPAGAMENTO, CT.NUMEROCT, CT.VALOR, T.VALPIX, T.VALCRED, T.SITUACAO, T.REEMBOLSO" +
                                            " FROM RECPOS_TRANSACAO T" +
                                            " INNER JOIN RECPOS_TRANSACAO_CT CT ON T.TRANSACAO_ID = CT.TRANSACAO_ID" +
                                            " LEFT JOIN RECPOS_USUARIO U ON T.USUARIO_ID = U.USUARIO_ID" +
                                            " LEFT JOIN RECPOS_AGENTE A ON U.AGENTE_ID = A.AGENTE_ID" +
                                            " LEFT JOIN RECPOS_AGENTETIPO TP ON A.AGENTETIPO_ID = TP.AGENTETIPO_ID" +
                                            " LEFT JOIN PESSOA P ON A.IDPESSOA = P.IDPESSOA" +
                                            " LEFT JOIN RECPOS_DISPOSITIVO D ON T.DISPOSITIVO_ID = D.DISPOSITIVO_ID";

        /// <summary>
        /// Gives one row per card of the sale in TRANSACAO_CT_ID order. The sequence is empty when
        /// the sale does not exist or has no cards.
        /// </summary>
        public IEnumerable<TransacoesCT> Obter(decimal transacao_Id)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = Consulta + " WHERE T.TRANSACAO_ID = :transacao_Id ORDER BY CT.TRANSACAO_CT_ID";
                return conexao.Query<TransacoesCT>(comando, new { transacao_Id });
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
        /// As listas de ids chegam como texto "1,2,3" e viram um array NUMERIC no próprio SQL; um
        /// filtro nulo não restringe.
        /// </summary>
        public IEnumerable<TransacoesCT> Obter(DateTime dataIni, DateTime dataFin, int? canal, string agenteTipos, string agentes, string dispositivos, string usuarios, string meiosPagamento, int? situacao, int? reembolso)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                // For agentes "3,7", STRING_TO_ARRAY and the NUMERIC[] cast give {3,7}, and ANY
                // keeps agents 3 and 7. Setting agenteTipos or agentes also drops sales without a
                // user, because their A columns are null and the comparison is never true. A
                // non-numeric entry makes the cast fail and the query raise an error. An empty
                // string is not null, so it filters instead of being skipped.
                string comando = Consulta +
                                    " WHERE T.DATATRANSACAO BETWEEN :dataIni AND :dataFin" +
                                    " AND (:canal IS NULL OR T.CANAL = :canal)" +
                                    " AND (:agenteTipos IS NULL OR A.AGENTETIPO_ID = ANY(STRING_TO_ARRAY(:agenteTipos, ',')::NUMERIC[]))" +
                                    " AND (:agentes IS NULL OR A.AGENTE_ID = ANY(STRING_TO_ARRAY(:agentes, ',')::NUMERIC[]))" +
                                    " AND (:dispositivos IS NULL OR T.DISPOSITIVO_ID = ANY(STRING_TO_ARRAY(:dispositivos, ',')::NUMERIC[]))" +
                                    " AND (:usuarios IS NULL OR T.USUARIO_ID = ANY(STRING_TO_ARRAY(:usuarios, ',')::NUMERIC[]))" +
                                    " AND (:meiosPagamento IS NULL OR T.MEIOPAGAMENTO = ANY(STRING_TO_ARRAY(:meiosPagamento, ',')::NUMERIC[]))" +
                                    " AND (:situacao IS NULL OR T.SITUACAO = :situacao)" +
                                    " AND (:reembolso IS NULL OR T.REEMBOLSO = :reembolso)" +
                                    " ORDER BY T.DATATRANSACAO, CT.TRANSACAO_CT_ID";
                // Dates are inclusive at both ends. Dapper buffers the result before finally
                // closes the connection.
                return conexao.Query<TransacoesCT>(comando, new { dataIni, dataFin, canal, agenteTipos, agentes, dispositivos, usuarios, meiosPagamento, situacao, reembolso });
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
        /// O valor da venda é a soma dos seus cartões.
        /// </summary>
        public bool Conciliar(decimal transacao_Id, decimal valor, string pagamento_Id)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                // The subquery sums the sale's card values. With cards of 10.00 and 15.50, a valor
                // of 25.50 sets PAGAMENTO_ID, while 25.00 changes nothing. A sale without cards
                // sums to NULL and never matches. A matching call replaces any PAGAMENTO_ID
                // already stored.
                string comando = "UPDATE RECPOS_TRANSACAO T SET PAGAMENTO_ID = :pagamento_Id WHERE T.TRANSACAO_ID = :transacao_Id" +
                                 " AND (SELECT SUM(CT.VALOR) FROM RECPOS_TRANSACAO_CT CT WHERE CT.TRANSACAO_ID = T.TRANSACAO_ID) = :valor";
                // True only when the UPDATE changed a row, that is, when the sale exists and its
                // card total equals valor.
                return conexao.Execute(comando, new { pagamento_Id, transacao_Id, valor }) > 0;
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
