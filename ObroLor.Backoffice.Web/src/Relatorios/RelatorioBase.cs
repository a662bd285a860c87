using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace ObroLor.Backoffice.Web.Relatorios
{
    /// <summary>
    /// Relatório de lista: título, usuário e filtros no cabeçalho, uma linha por registro de dados com
    /// as colunas que a classe filha declara e os totais que ela soma.
    /// </summary>
    public abstract class RelatorioBase : XtraReport
    {
        private readonly PageHeaderBand _cabecalho = new PageHeaderBand();
        private readonly DetailBand _detalhe = new DetailBand();

        protected RelatorioBase(object dados, string titulo, string usuario, string filtro)
        {
            DataSource = dados;
            DisplayName = titulo;
            Bands.Add(_cabecalho);
            Bands.Add(_detalhe);
            Parameters.Add(new Parameter { Name = "Usuario", Description = "Usuário", Value = usuario });
            Parameters.Add(new Parameter { Name = "Filtro", Description = "Filtros", Value = filtro });
        }

        protected void Coluna(string titulo, string campo, string formato = null)
        {
            _cabecalho.Controls.Add(new XRLabel { Text = titulo });
            XRLabel celula = new XRLabel { TextFormatString = formato };
            celula.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "[" + campo + "]"));
            _detalhe.Controls.Add(celula);
        }

        protected void Total(string titulo, decimal valor)
        {
            Parameters.Add(new Parameter { Name = "Total" + Parameters.Count, Description = titulo, Value = valor.ToString("c") });
        }
    }
}
