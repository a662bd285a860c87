/*
 * Builds one summary row per device in RECPOS_DISPOSITIVO: the device's latest sale time ever,
 * plus the count and card total of confirmed sales from a given moment on. Devices with no sales
 * still appear, with a null last time, a count of 0 and a value of 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Dapper;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Dtos;
using ObroLor.Backoffice.Business.Enums;

namespace ObroLor.Backoffice.Data.Repository
{
    public class DashboardRepository : RepositorioBase, IDashboardRepository
    {
        /// <summary>
        /// Valor de uma venda é a soma dos seus cartões; só as confirmadas desde "dia" entram na
        /// quantidade e no valor, e qualquer venda conta como última.
        /// </summary>
        public IEnumerable<DashboardDispositivoDto> DadosDispositivos(DateTime dia)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                // Card values are summed per sale in the subquery, so joining the cards does not
                // repeat sale rows in COUNT. For example, a confirmed sale today with cards of 10
                // and 15 adds 1 to QUANTIDADE and 25 to VALOR, while an unconfirmed sale only
                // affects ULTIMATRANSACAO.
                string comando = "SELECT D.DISPOSITIVO_ID, D.DESCRICAO, D.SERIAL, MAX(T.DATATRANSACAO) AS ULTIMATRANSACAO," +
                                 " COUNT(CASE WHEN T.DATATRANSACAO >= :dia AND T.SITUACAO = :confirmada THEN 1 END) AS QUANTIDADE," +
                                 " COALESCE(SUM(CASE WHEN T.DATATRANSACAO >= :dia AND T.SITUACAO = :confirmada THEN V.VALOR END),0) AS VALOR" +
                                    " FROM RECPOS_DISPOSITIVO D" +
                                    " LEFT JOIN RECPOS_TRANSACAO T ON D.DISPOSITIVO_ID = T.DISPOSITIVO_ID" +
                                    " LEFT JOIN (SELECT TRANSACAO_ID, SUM(VALOR) AS VALOR FROM RECPOS_TRANSACAO_CT GROUP BY TRANSACAO_ID) V ON T.TRANSACAO_ID = V.TRANSACAO_ID" +
                                    " GROUP BY D.DISPOSITIVO_ID, D.DESCRICAO, D.SERIAL ORDER BY D.DESCRICAO";
                // confirmada is bound as a short taken from the enum, matching how the status is
                // compared elsewhere.
                return conexao.Query<DashboardDispositivoDto>(comando, new { dia, confirmada = (short)TransacaoSituacao.Confirmada });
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
