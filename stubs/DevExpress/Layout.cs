// Stands in for the DevExpress ASP.NET layout controls (not served by any registry): form layout,
// panel, splitter, popup, hidden field and timer, whose markup controls are children of the page.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    /// <summary>Items as a table of ColCount columns, each a caption over its controls; groups as fieldsets.</summary>
    public class ASPxFormLayout : ASPxWebControl
    {
        public LayoutItemCollection Items { get; } = new LayoutItemCollection();
        public int ColCount { get; set; } = 1;

        public LayoutItem FindItemByFieldName(string fieldName) => Items.Todos().OfType<LayoutItem>().FirstOrDefault(i => i.FieldName == fieldName);

        protected override IEnumerable<CollectionItem> ItensComEstado => Items.Todos();
        protected override IEnumerable<Control> CriarConteudos() => Items.Todos().OfType<LayoutItem>().SelectMany(i => i.LayoutItemNestedControlCollection);

        /// <summary>Controls of hidden items are hidden too, so they neither render nor take posted data.</summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Mostrar(Items, true);
        }

        void Mostrar(LayoutItemCollection itens, bool visivel)
        {
            foreach (var item in itens)
                if (item is LayoutGroup grupo) Mostrar(grupo.Items, visivel && item.Visible);
                else foreach (var c in ((LayoutItem)item).LayoutItemNestedControlCollection) c.Visible = visivel && item.Visible;
        }

        protected override void RenderContents(HtmlTextWriter w) => Escrever(w, Items, ColCount);

        void Escrever(HtmlTextWriter w, LayoutItemCollection itens, int colunas)
        {
            w.Write("<table><tr>");
            int n = 0;
            foreach (var item in itens.Where(i => i.Visible))
            {
                if (n++ > 0 && (n - 1) % Math.Max(colunas, 1) == 0) w.Write("</tr><tr>");
                w.Write("<td valign=\"top\">");
                string titulo = item.ShowCaption ? Cod(item.Caption ?? (item as LayoutItem)?.FieldName) : "";
                if (item is LayoutGroup grupo)
                {
                    w.Write("<fieldset>" + (titulo == "" ? "" : "<legend>" + titulo + "</legend>"));
                    Escrever(w, grupo.Items, grupo.ColCount);
                    w.Write("</fieldset>");
                }
                else
                {
                    w.Write(titulo == "" ? "" : "<label>" + titulo + "</label><br/>");
                    foreach (var c in ((LayoutItem)item).LayoutItemNestedControlCollection) c.RenderControl(w);
                }
                w.Write("</td>");
            }
            w.Write("</tr></table>");
        }
    }

    public abstract class LayoutItemBase : CollectionItem
    {
        public string Caption { get; set; }
        public bool ShowCaption { get; set; } = true;
    }

    public class LayoutItem : LayoutItemBase
    {
        public string FieldName { get; set; }
        public LayoutItemNestedControlCollection LayoutItemNestedControlCollection { get; } = new LayoutItemNestedControlCollection();
    }

    public class LayoutGroup : LayoutItemBase
    {
        public int ColCount { get; set; } = 1;
        public LayoutItemCollection Items { get; } = new LayoutItemCollection();
    }

    public class LayoutItemCollection : Collection<LayoutItemBase>
    {
        internal IEnumerable<LayoutItemBase> Todos() =>
            this.SelectMany(i => new[] { i }.Concat((i as LayoutGroup)?.Items.Todos() ?? Enumerable.Empty<LayoutItemBase>()));
    }

    /// <summary>Panel; SettingsAdaptivity is kept for the page's script, which reads it from JSProperties.</summary>
    public class ASPxPanel : ASPxWebControl
    {
        public ContentControlCollection PanelCollection { get; } = new ContentControlCollection();
        public PanelAdaptivitySettings SettingsAdaptivity { get; } = new PanelAdaptivitySettings();
        protected override IEnumerable<Control> CriarConteudos() => PanelCollection;
    }

    public class PanelAdaptivitySettings
    {
        /// <summary>
        /// Nothing in this stub acts on this value, whereas the DevExpress panel collapses itself
        /// when the browser window is narrower than this width.
        /// </summary>
        public int CollapseAtWindowInnerWidth { get; set; }
    }

    /// <summary>
    /// Panes side by side (Horizontal) or stacked (Vertical); a pane without Size takes the rest, and a
    /// stacked one at least its content's height (the splitter has no height of its own to share).
    /// </summary>
    public class ASPxSplitter : ASPxWebControl
    {
        public SplitterPaneCollection Panes { get; } = new SplitterPaneCollection();
        public Orientation Orientation { get; set; }

        protected override IEnumerable<Control> CriarConteudos() => Panes.SelectMany(p => p.ContentCollection);

        protected override void RenderContents(HtmlTextWriter w)
        {
            w.Write("<div style=\"display:flex;flex-direction:" + (Orientation == Orientation.Vertical ? "column" : "row") + "\">");
            // Panes are written with no separator bar between them, so they cannot be resized by
            // dragging as they can in the DevExpress splitter.
            foreach (var pane in Panes.Where(p => p.Visible))
            {
                w.Write("<div style=\"overflow:auto;flex:" + (!pane.Size.IsEmpty ? "0 0 " + pane.Size.ToString(CultureInfo.InvariantCulture)
                    : Orientation == Orientation.Vertical ? "1 1 auto" : "1 1 0") + "\">");
                foreach (var c in pane.ContentCollection) c.RenderControl(w);
                w.Write("</div>");
            }
            w.Write("</div>");
        }
    }

    public class SplitterPane : CollectionItem
    {
        public Unit Size { get; set; }
        public ContentControlCollection ContentCollection { get; } = new ContentControlCollection();
    }

    public class SplitterPaneCollection : Collection<SplitterPane> { }

    /// <summary>
    /// Window over the page, shown while ShowOnPageLoad is true. Closing it in the browser posts that
    /// back, so it stays closed on the next postback.
    /// </summary>
    public class ASPxPopupControl : ASPxWebControl, IPostBackDataHandler
    {
        public ContentControlCollection ContentCollection { get; } = new ContentControlCollection();
        public bool ShowOnPageLoad { get => Estado("s", false); set => ViewState["s"] = value; }
        public string ContentUrl { get => Estado<string>("u", null); set => ViewState["u"] = value; }
        public string HeaderText { get => Estado<string>("h", null); set => ViewState["h"] = value; }
        public bool Modal { get => Estado("m", false); set => ViewState["m"] = value; }
        public bool AllowResize { get => Estado("r", false); set => ViewState["r"] = value; }
        /// <summary>
        /// AllowDragging and ResizingMode are stored but never read in this stub, while the
        /// DevExpress popup can be moved by dragging its header when AllowDragging is on.
        /// </summary>
        public bool AllowDragging { get => Estado("d", false); set => ViewState["d"] = value; }
        public ResizingMode ResizingMode { get => Estado("rm", ResizingMode.Live); set => ViewState["rm"] = value; }
        public CloseAction CloseAction { get => Estado("c", CloseAction.CloseButton); set => ViewState["c"] = value; }
        public PopupHorizontalAlign PopupHorizontalAlign { get => Estado("ph", PopupHorizontalAlign.NotSet); set => ViewState["ph"] = value; }
        public PopupVerticalAlign PopupVerticalAlign { get => Estado("pv", PopupVerticalAlign.NotSet); set => ViewState["pv"] = value; }

        protected override IEnumerable<Control> CriarConteudos() => ContentCollection;

        bool IPostBackDataHandler.LoadPostData(string chave, NameValueCollection dados)
        {
            if (dados[chave] != null) ShowOnPageLoad = dados[chave] == "1";
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent() { }

        static string Alinhar(bool inicio, bool fim) => inicio ? "flex-start" : fim ? "flex-end" : "center";

        protected override void Render(HtmlTextWriter w)
        {
            bool aberto = ShowOnPageLoad && IsEnabled;
            var h = PopupHorizontalAlign;
            var v = PopupVerticalAlign;
            // Every CloseAction except None gets only the × link in this stub; in DevExpress,
            // OuterMouseClick also closes the window on a click outside it, and MouseOut closes it
            // when the pointer leaves.
            w.Write("<div id=\"" + ClientID + "\"" + (aberto ? "" : " style=\"display:none\"") + "><input type=\"hidden\" id=\"" + ClientID + "_V\" name=\""
                + UniqueID + "\" value=\"" + (aberto ? 1 : 0) + "\"/><div style=\"position:fixed;left:0;top:0;right:0;bottom:0;z-index:100;display:flex;justify-content:"
                + Alinhar(h == PopupHorizontalAlign.LeftSides || h == PopupHorizontalAlign.OutsideLeft, h == PopupHorizontalAlign.RightSides || h == PopupHorizontalAlign.OutsideRight)
                + ";align-items:" + Alinhar(v == PopupVerticalAlign.NotSet || v == PopupVerticalAlign.TopSides || v == PopupVerticalAlign.Above,
                    v == PopupVerticalAlign.BottomSides || v == PopupVerticalAlign.Below)
                + (Modal ? ";background:rgba(0,0,0,.4)" : ";pointer-events:none") + "\"><div style=\"pointer-events:auto;background:#fff;border:1px solid #888;padding:6px;overflow:auto;"
                + (Width.IsEmpty ? "" : "width:" + Width.ToString(CultureInfo.InvariantCulture) + ";") + (Height.IsEmpty ? "" : "height:" + Height.ToString(CultureInfo.InvariantCulture) + ";")
                + (AllowResize ? "resize:both;" : "") + "\"><div><b>" + Cod(HeaderText) + "</b>"
                + (CloseAction == CloseAction.None ? "" : " <a href=\"#\" style=\"float:right\" onclick=\"dxObj('" + ClientID + "').Hide();return false\">×</a>") + "</div>");
            if (ContentUrl != null) w.Write("<iframe src=\"" + Cod(ResolveUrl(ContentUrl)) + "\" style=\"width:100%;border:0;height:" + (Height.IsEmpty ? "60vh" : "90%") + "\"></iframe>");
            else RenderChildren(w);
            w.Write("</div></div></div>");
        }
    }

    public enum PopupHorizontalAlign { NotSet, LeftSides, Center, RightSides, OutsideLeft, OutsideRight, WindowCenter }
    public enum PopupVerticalAlign { NotSet, Above, TopSides, Middle, BottomSides, Below, WindowCenter }
    public enum ResizingMode { Live, Postponed }
    public enum CloseAction { None, CloseButton, OuterMouseClick, MouseOut }

    /// <summary>Values kept by the server in view state; nothing is rendered.</summary>
    public class ASPxHiddenField : ASPxWebControl
    {
        Hashtable Valores => (Hashtable)(ViewState["h"] ?? (ViewState["h"] = new Hashtable()));

        public int Count => Valores.Count;
        public object Get(string key) => Valores[key];
        public void Clear() => ViewState["h"] = new Hashtable();

        public void Add(string key, object value)
        {
            var valores = Valores;
            valores[key] = value;
            ViewState["h"] = valores;
        }

        /// <summary>
        /// With no markup, the values never reach the browser, unlike the DevExpress hidden field,
        /// whose values client script can read and change and which are posted back.
        /// </summary>
        protected override void Render(HtmlTextWriter w) { }
    }

    /// <summary>While enabled, posts back after Interval milliseconds and raises Tick.</summary>
    public class ASPxTimer : ASPxWebControl, IPostBackEventHandler
    {
        public int Interval { get => Estado("i", 60000); set => ViewState["i"] = value; }
        public event EventHandler Tick;

        void IPostBackEventHandler.RaisePostBackEvent(string argumento) => Tick?.Invoke(this, EventArgs.Empty);

        protected override void Render(HtmlTextWriter w)
        {
            if (IsEnabled) w.Write("<script type=\"text/javascript\">setTimeout(function(){" + PostBack("") + "}," + Interval + ");</script>");
        }
    }
}
