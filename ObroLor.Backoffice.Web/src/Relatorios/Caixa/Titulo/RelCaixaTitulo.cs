/*
 * Builds the cash-title list report: each CaixasTitulos record becomes one row of eight columns
 * bound by property name through RelatorioBase, with dates and money formatted, plus one currency
 * total.
 */
using System.Collections.Generic;
using System.Linq;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Web.Relatorios.Caixa.Titulo
{
    public class RelCaixaTitulo : RelatorioBase
    {
        public RelCaixaTitulo(List<CaixasTitulos> dados, string titulo, string usuario, string filtro) : base(dados, titulo, usuario, filtro)
        {
            Coluna("Título", "Caixa_Fcht_Tit_Id");
            Coluna("Caixa", "Caixa_Id");
            Coluna("Tipo de Agente", "AgenteTipo");
            Coluna("Agente", "Agente");
            Coluna("Geração", "DataGeracao", "{0:dd/MM/yyyy HH:mm}");
            Coluna("Vencimento", "DataVencimento", "{0:dd/MM/yyyy}");
            Coluna("Valor", "Valor", "{0:c}");
            Coluna("Pagamento", "DataPagamento", "{0:dd/MM/yyyy HH:mm}");
            // This is the sum of Valor over every row, and it is zero when there are no rows. It
            // is added after the Usuario and Filtro parameters, so it is named Total2.
            Total("Total", dados.Sum(t => t.Valor));
        }
    }
}
