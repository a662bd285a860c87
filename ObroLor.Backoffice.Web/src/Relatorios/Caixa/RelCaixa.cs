/*
 * Lays out the cash-register report: one column per Caixas property, each with a header and an
 * optional display format, plus a total of the listed values.
 */
using System.Collections.Generic;
using System.Linq;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Web.Relatorios.Caixa
{
    public class RelCaixa : RelatorioBase
    {
        public RelCaixa(List<Caixas> dados, string titulo, string usuario, string filtro) : base(dados, titulo, usuario, filtro)
        {
            Coluna("Caixa", "Caixa_Id");
            Coluna("Tipo de Agente", "AgenteTipo");
            Coluna("Agente", "Agente");
            Coluna("Usuário", "Usuario");
            // The third argument is a .NET composite format string giving day/month/year and
            // 24-hour time.
            Coluna("Abertura", "DataAbertura", "{0:dd/MM/yyyy HH:mm}");
            Coluna("Fechamento", "DataFechamento", "{0:dd/MM/yyyy HH:mm}");
            Coluna("Valor", "Valor", "{0:c}");
            Coluna("Situação", "Situacao");
            // Sums the list passed in, so values of 150.00 and 75.50 total 225.50, and an empty
            // list totals 0. A null list makes Sum throw.
            Total("Total", dados.Sum(t => t.Valor));
        }
    }
}
