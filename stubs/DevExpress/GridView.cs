// Stands in for the DevExpress ASP.NET grid and grid lookup (not served by any registry): the bound
// rows as an HTML table. The rows live for one request; pages bind the grid again on every postback.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using DevExpress.Data.Helpers;

namespace DevExpress.Web
{
    /// <summary>
    /// Every row is written and the pages are shown in the browser; clicking a row focuses it. The
    /// focused row and page are posted back in one hidden field as "row;page".
    /// </summary>
    public class ASPxGridView : ASPxWebControl, IPostBackDataHandler
    {
        List<object> linhas = new List<object>();

        public GridViewColumnCollection Columns { get; } = new GridViewColumnCollection();
        public ASPxGridViewPagerSettings SettingsPager { get; } = new ASPxGridViewPagerSettings();
        public string KeyFieldName { get; set; }
        public object DataSource { get; set; }
        public int PageIndex { get => Estado("p", 0); set => ViewState["p"] = value; }
        public int FocusedRowIndex { get => Estado("f", -1); set => ViewState["f"] = value; }

        public override void DataBind()
        {
            base.DataBind();
            linhas = Vinculo.Linhas(DataSource).ToList();
        }

        /// <summary>Rows are never grouped, so every row is already expanded.</summary>
        public void ExpandAll() { }

        public object GetRow(int visibleIndex) => visibleIndex >= 0 && visibleIndex < linhas.Count ? linhas[visibleIndex] : null;

        /// <summary>-1 when no row has the key.</summary>
        public int FindVisibleIndexByKeyValue(object keyValue) => linhas.FindIndex(l => Vinculo.Igual(Vinculo.Ler(l, KeyFieldName), keyValue));

        bool IPostBackDataHandler.LoadPostData(string chave, NameValueCollection dados)
        {
            var partes = dados[chave]?.Split(';');
            if (partes?.Length == 2 && int.TryParse(partes[0], out var linha) && int.TryParse(partes[1], out var pagina))
            {
                FocusedRowIndex = linha;
                PageIndex = pagina;
            }
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent() { }

        protected override void RenderContents(HtmlTextWriter w)
        {
            int tamanho = Math.Max(SettingsPager.PageSize, 1), paginas = (linhas.Count + tamanho - 1) / tamanho;
            int pagina = Math.Max(Math.Min(PageIndex, paginas - 1), 0);
            var colunas = Columns.Where(c => c.Visible).ToList();
            w.Write("<input type=\"hidden\" id=\"" + ClientID + "_S\" name=\"" + UniqueID + "\" data-size=\"" + tamanho + "\" value=\"" + FocusedRowIndex + ";" + pagina + "\"/>"
                + "<table border=\"1\" cellspacing=\"0\" cellpadding=\"3\"><tr>" + string.Concat(colunas.Select(c => "<th>" + Cod(c.Caption ?? c.FieldName) + "</th>")) + "</tr>");
            for (int i = 0; i < linhas.Count; i++)
                w.Write("<tr data-i=\"" + i + "\" onclick=\"dxGrid('" + ClientID + "'," + i + ")\" style=\"cursor:pointer;" + (i / tamanho == pagina ? "" : "display:none;")
                    + (i == FocusedRowIndex ? "background:#cde" : "") + "\">" + string.Concat(colunas.Select(c => "<td>" + Cod(c.Texto(linhas[i])) + "</td>")) + "</tr>");
            if (linhas.Count == 0) w.Write("<tr><td colspan=\"" + colunas.Count + "\">Nenhum dado para exibir</td></tr>");
            w.Write("</table>");
            if (paginas > 1)
                w.Write("<div>Páginas: " + string.Concat(Enumerable.Range(0, paginas).Select(p => "<a href=\"#\" data-p=\"" + p + "\" onclick=\"return dxGrid('" + ClientID
                    + "',null," + p + ")\"" + (p == pagina ? " style=\"font-weight:bold\"" : "") + ">" + (p + 1) + "</a> ")) + "</div>");
        }
    }

    public class ASPxGridViewPagerSettings
    {
        public int PageSize { get; set; } = 10;
    }

    /// <summary>Column showing FieldName; Caption defaults to the field's name.</summary>
    public class GridViewDataColumn : CollectionItem
    {
        public string FieldName { get; set; }
        public string Caption { get; set; }
        protected virtual string Formato => null;
        internal string Texto(object linha) => Vinculo.Formatar(Vinculo.Ler(linha, FieldName), Formato);
    }

    public class GridViewDataTextColumn : GridViewDataColumn
    {
        public TextEditProperties PropertiesTextEdit { get; } = new TextEditProperties();
        protected override string Formato => PropertiesTextEdit.DisplayFormatString;
    }

    public class GridViewDataDateColumn : GridViewDataColumn
    {
        public DateEditProperties PropertiesDateEdit { get; } = new DateEditProperties();
        protected override string Formato => PropertiesDateEdit.DisplayFormatString;
    }

    public class TextEditProperties
    {
        public string DisplayFormatString { get; set; }
    }

    public class DateEditProperties : TextEditProperties { }

    public class GridViewColumnCollection : Collection<GridViewDataColumn> { }

    public enum GridLookupSelectionMode { Single, Multiple }

    /// <summary>
    /// Rows with a radio button (Single) or check boxes (Multiple) in a drop-down laid over the page
    /// (so a filter pane of fixed height does not clip it); Text and Value hold
    /// the chosen rows' keys joined by commas, and are empty or null when no row is chosen.
    /// </summary>
    public class ASPxGridLookup : ASPxButtonEditBase
    {
        List<object> linhas = new List<object>();

        public GridViewColumnCollection Columns { get; } = new GridViewColumnCollection();
        public string KeyFieldName { get; set; }
        public object DataSource { get; set; }
        public GridLookupSelectionMode SelectionMode { get; set; }

        public override void DataBind()
        {
            base.DataBind();
            linhas = Vinculo.Linhas(DataSource).ToList();
        }

        string Chave(object linha) => Convert.ToString(Vinculo.Ler(linha, KeyFieldName), CultureInfo.InvariantCulture);

        /// <summary>No box ticked posts nothing, so it asks to be called anyway.</summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Editavel) Page.RegisterRequiresPostBack(this);
        }

        /// <summary>The browser joins the ticked keys with commas.</summary>
        protected override bool Carregar(string postado) => base.Carregar(postado ?? "");

        protected override string Entrada()
        {
            var chaves = Text.Split(',');
            var escolhidas = linhas.Where(l => chaves.Contains(Chave(l))).ToList();
            var primeira = Columns.FirstOrDefault(c => c.Visible);
            return "<details id=\"" + ClientID + "_I\"><summary>" + (escolhidas.Count == 0 ? "(nenhum)" : Cod(string.Join(", ", escolhidas.Select(l => primeira?.Texto(l) ?? Chave(l)))))
                + "</summary><div style=\"position:absolute;z-index:10;background:#fff\">" + Tabela(new[] { "" }.Concat(Columns.Where(c => c.Visible).Select(c => Cod(c.Caption ?? c.FieldName))),
                    linhas.Select(l => new[] { "<input type=\"" + (SelectionMode == GridLookupSelectionMode.Multiple ? "checkbox" : "radio") + "\" name=\"" + UniqueID
                        + "\" value=\"" + Cod(Chave(l)) + "\"" + (escolhidas.Contains(l) ? " checked" : "") + (Editavel ? "" : " disabled") + AoMudarScript + "/>" }
                        .Concat(Columns.Where(c => c.Visible).Select(c => Cod(c.Texto(l)))))) + "</div></details>";
        }
    }
}
