/*
 * Lists the titles created when cash sessions close, joined through the session's user and agent
 * to the agent type and the person name. Filters cover generation date, due date, agent type and
 * agent, plus optional paid and overdue states. The overdue test uses the database's CURRENT_DATE,
 * not a date passed in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Dapper;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Business.Enums;

namespace ObroLor.Backoffice.Data.Repository
{
    /// <summary>
    /// Títulos do fechamento de caixa (RECPOS_CAIXA_FCHT_TIT). Pago: tem DATAPAGAMENTO. Vencido: não
    /// pago e com vencimento antes de hoje.
    /// </summary>
    public class CaixaTituloRepository : RepositorioBase, ICaixaTituloRepository
    {
        public IEnumerable<CaixasTitulos> Obter(DateTime dataGerIni, DateTime dataGerFin, DateTime dataVencIni, DateTime dataVencFin, string agenteTipos, string agentes, int? pago, int? vencido)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                // Both date ranges must hold. pago = Sim keeps titles with DATAPAGAMENTO, and any
                // other non-null value keeps unpaid ones. vencido = Sim keeps unpaid titles due
                // before today; any other value keeps the rest, both paid titles and unpaid ones
                // not yet due. As in CaixaRepository, a list filter such as "2,5" matches ids 2
                // and 5.
                string comando = "SELECT F.CAIXA_FCHT_TIT_ID, F.CAIXA_ID, TP.NOME AS AGENTETIPO, P.NOMEPESSOA AS AGENTE, F.DATAGERACAO, F.DATAVENCIMENTO, F.VALOR, F.DATAPAGAMENTO" +
                                    " FROM RECPOS_CAIXA_FCHT_TIT F" +
                                    " INNER JOIN RECPOS_CAIXA C ON F.CAIXA_ID = C.CAIXA_ID" +
                                    " INNER JOIN RECPOS_USUARIO U ON C.USUARIO_ID = U.USUARIO_ID" +
                                    " INNER JOIN RECPOS_AGENTE A ON U.AGENTE_ID = A.AGENTE_ID" +
                                    " INNER JOIN RECPOS_AGENTETIPO TP ON A.AGENTETIPO_ID = TP.AGENTETIPO_ID" +
                                    " INNER JOIN PESSOA P ON A.IDPESSOA = P.IDPESSOA" +
                                    " WHERE F.DATAGERACAO BETWEEN :dataGerIni AND :dataGerFin" +
                                    " AND F.DATAVENCIMENTO BETWEEN :dataVencIni AND :dataVencFin" +
                                    " AND (:agenteTipos IS NULL OR A.AGENTETIPO_ID = ANY(STRING_TO_ARRAY(:agenteTipos, ',')::NUMERIC[]))" +
                                    " AND (:agentes IS NULL OR A.AGENTE_ID = ANY(STRING_TO_ARRAY(:agentes, ',')::NUMERIC[]))" +
                                    " AND (:pago IS NULL OR (F.DATAPAGAMENTO IS NOT NULL) = (:pago = :sim))" +
                                    " AND (:vencido IS NULL OR (F.DATAPAGAMENTO IS NULL AND F.DATAVENCIMENTO < CURRENT_DATE) = (:vencido = :sim))" +
                                    " ORDER BY F.DATAVENCIMENTO, F.CAIXA_FCHT_TIT_ID";
                // sim is bound from SimNao.Sim so the SQL does not hard-code its numeric value.
                return conexao.Query<CaixasTitulos>(comando, new { dataGerIni, dataGerFin, dataVencIni, dataVencFin, agenteTipos, agentes, pago, vencido, sim = (int)SimNao.Sim });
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
