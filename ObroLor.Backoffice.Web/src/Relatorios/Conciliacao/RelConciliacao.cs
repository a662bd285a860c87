/*
 * Builds the reconciliation list report: one row per Conciliacoes record with eleven bound
 * columns, gross and net amounts in currency format, and two totals that RelatorioBase keeps as
 * report parameters.
 */
using System.Collections.Generic;
using System.Linq;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Web.Relatorios.Conciliacao
{
    public class RelConciliacao : RelatorioBase
    {
        public RelConciliacao(List<Conciliacoes> dados, string titulo, string usuario, string filtro) : base(dados, titulo, usuario, filtro)
        {
            Coluna("Data/Hora", "DataHora", "{0:dd/MM/yyyy HH:mm}");
            Coluna("Pagamento", "Id");
            Coluna("Status", "Status");
            Coluna("Forma de Pagamento", "FormaPagamento");
            Coluna("Bandeira", "Bandeira");
            Coluna("Valor", "Valor", "{0:c}");
            Coluna("Valor Líquido", "ValorLiquido", "{0:c}");
            Coluna("NSU", "Nsu");
            Coluna("Autorização", "Autorizacao");
            Coluna("Venda", "Transacao_Id");
            Coluna("Conciliado", "Conciliado");
            // Totals become parameters in the order they are declared. After Usuario and Filtro,
            // this one is named Total2 and the net total Total3. Each is formatted as currency in
            // the current culture.
            Total("Total", dados.Sum(t => t.Valor));
            Total("Total líquido", dados.Sum(t => t.ValorLiquido));
        }
    }
}
