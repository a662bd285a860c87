// Stands in for the DevExpress reports and their web viewer (not served by any registry): a report is
// a title, labelled values and a table of its data rows, which the viewer writes as HTML.
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using DevExpress.Data.Helpers;
using DevExpress.Web;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.Parameters
{
    /// <summary>Labelled value shown above the table as "Description: Value"; "?Name" reads it in a binding.</summary>
    public class Parameter
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public object Value { get; set; }
    }
}

namespace DevExpress.XtraReports.UI
{
    /// <summary>
    /// DisplayName is the title. The labels of the PageHeaderBand head the columns and the labels of the
    /// DetailBand fill them, once for each row of DataSource.
    /// </summary>
    public class XtraReport
    {
        public object DataSource { get; set; }
        public string DisplayName { get; set; }
        public List<Band> Bands { get; } = new List<Band>();
        public List<Parameter> Parameters { get; } = new List<Parameter>();
    }

    public abstract class Band
    {
        public List<XRControl> Controls { get; } = new List<XRControl>();
    }

    public class PageHeaderBand : Band { }
    public class DetailBand : Band { }

    public class XRControl
    {
        public string Text { get; set; }
        internal virtual string Texto(object linha, XtraReport relatorio) => Text;
    }

    /// <summary>A binding of "Text" to "[Field]" shows the row's field, one to "?Name" the parameter's value.</summary>
    public class XRLabel : XRControl
    {
        public string TextFormatString { get; set; }
        public List<ExpressionBinding> ExpressionBindings { get; } = new List<ExpressionBinding>();

        internal override string Texto(object linha, XtraReport relatorio)
        {
            var ligacao = ExpressionBindings.FirstOrDefault(b => b.PropertyName == "Text");
            if (ligacao == null) return Text;
            var expressao = ligacao.Expression.Trim();
            var valor = expressao.StartsWith("?") ? relatorio.Parameters.First(p => p.Name == expressao.Substring(1)).Value
                : Vinculo.Ler(linha, expressao.Trim('[', ']'));
            return Vinculo.Formatar(valor, TextFormatString);
        }
    }

    public class ExpressionBinding
    {
        public ExpressionBinding(string eventName, string propertyName, string expression)
        {
            EventName = eventName;
            PropertyName = propertyName;
            Expression = expression;
        }

        public string EventName { get; }
        public string PropertyName { get; }
        public string Expression { get; }
    }
}

namespace DevExpress.XtraReports.Web
{
    /// <summary>Writes the report opened in this request.</summary>
    public class ASPxWebDocumentViewer : ASPxWebControl
    {
        XtraReport relatorio;

        /// <summary>The HTML viewer needs no services registered.</summary>
        public static void StaticInitialize() { }

        public void OpenReport(XtraReport report) => relatorio = report;

        protected override void RenderContents(HtmlTextWriter w)
        {
            if (relatorio == null) return;
            w.Write("<h2>" + Cod(relatorio.DisplayName) + "</h2>"
                + string.Concat(relatorio.Parameters.Select(p => "<p><b>" + Cod(p.Description ?? p.Name) + ":</b> " + Cod(p.Value).Replace("\n", "<br/>") + "</p>")));
            var detalhe = relatorio.Bands.OfType<DetailBand>().SelectMany(b => b.Controls).ToList();
            w.Write(Tabela(relatorio.Bands.OfType<PageHeaderBand>().SelectMany(b => b.Controls).Select(c => Cod(c.Text)),
                Vinculo.Linhas(relatorio.DataSource).Select(l => detalhe.Select(c => Cod(c.Texto(l, relatorio))))));
        }
    }
}
