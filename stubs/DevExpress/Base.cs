// Stands in for the DevExpress ASP.NET controls (not served by any registry): plain server controls
// that render simple HTML and keep their state across postbacks. Shared base, containers and helpers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    /// <summary>
    /// Base of every control: the client object named by ClientInstanceName (with the JSProperties),
    /// ClientVisible, the containers its markup holds and the Visible/Enabled state of its items.
    /// </summary>
    public abstract class ASPxWebControl : WebControl
    {
        /// <summary>The stand-in makes no callbacks, so this is never raised.</summary>
#pragma warning disable CS0067
        public static event EventHandler CallbackError;
#pragma warning restore CS0067

        public string ClientInstanceName { get; set; }
        public bool ClientVisible { get => Estado("cv", true); set => ViewState["cv"] = value; }
        public Dictionary<string, object> JSProperties { get; } = new Dictionary<string, object>();

        protected override HtmlTextWriterTag TagKey => HtmlTextWriterTag.Div;

        protected T Estado<T>(string chave, T padrao) => ViewState[chave] is T v ? v : padrao;

        protected string PostBack(string argumento) => Page.ClientScript.GetPostBackEventReference(this, argumento);

        protected static string Cod(object valor) => HttpUtility.HtmlEncode(Convert.ToString(valor));

        /// <summary>Table of cells already encoded; an empty body says there is nothing to show.</summary>
        protected static string Tabela(IEnumerable<string> cabecalho, IEnumerable<IEnumerable<string>> linhas)
        {
            var corpo = string.Concat(linhas.Select(l => "<tr>" + string.Concat(l.Select(c => "<td>" + c + "</td>")) + "</tr>"));
            return "<table border=\"1\" cellspacing=\"0\" cellpadding=\"3\"><tr>" + string.Concat(cabecalho.Select(c => "<th>" + c + "</th>")) + "</tr>"
                + (corpo == "" ? "<tr><td colspan=\"99\">Nenhum dado para exibir</td></tr>" : corpo) + "</table>";
        }

        /// <summary>Controls declared inside the markup's collections, put in the control tree at Init.</summary>
        protected virtual IEnumerable<Control> CriarConteudos() => Enumerable.Empty<Control>();

        /// <summary>Items whose Visible and Enabled are kept in view state.</summary>
        protected virtual IEnumerable<CollectionItem> ItensComEstado => Enumerable.Empty<CollectionItem>();

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            EnsureChildControls();
        }

        protected override void CreateChildControls()
        {
            foreach (var c in CriarConteudos().ToList()) Controls.Add(c);
        }

        /// <summary>One digit per item: 1 when visible plus 2 when enabled.</summary>
        protected override object SaveViewState()
        {
            var marcas = string.Concat(ItensComEstado.Select(i => (i.Visible ? 1 : 0) + (i.Enabled ? 2 : 0)));
            if (marcas != "") ViewState["e"] = marcas;
            return base.SaveViewState();
        }

        protected override void LoadViewState(object estado)
        {
            base.LoadViewState(estado);
            var marcas = Estado("e", "");
            int n = 0;
            foreach (var i in ItensComEstado.Take(marcas.Length))
            {
                i.Visible = ((marcas[n] - '0') & 1) != 0;
                i.Enabled = ((marcas[n++] - '0') & 2) != 0;
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter w)
        {
            base.AddAttributesToRender(w);
            if (!ClientVisible) w.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // __doPostBack must be requested before the form starts rendering.
            PostBack("");
            Page.ClientScript.RegisterClientScriptBlock(typeof(ASPxWebControl), "dx", Script, true);
            if (ClientInstanceName != null || JSProperties.Count > 0)
                Page.ClientScript.RegisterStartupScript(typeof(ASPxWebControl), ClientID, "window['" + (ClientInstanceName ?? ClientID) + "']=dxObj('"
                    + ClientID + "'," + new JavaScriptSerializer().Serialize(JSProperties) + ");", true);
        }

        /// <summary>
        /// dxObj: client object (GetMainElement, GetVisible, SetVisible, Show, Hide, GetFocusedRowIndex and
        /// the JSProperties). dxGrid: focuses a grid row or shows a page, keeping both in the posted field.
        /// </summary>
        const string Script =
            "function dxObj(id,p){var e=document.getElementById(id),o={GetMainElement:function(){return e},GetVisible:function(){return e.style.display!='none'},"
            + "SetVisible:function(v){e.style.display=v?'':'none';var h=document.getElementById(id+'_V');if(h)h.value=v?'1':'0'},"
            + "Show:function(){o.SetVisible(true)},Hide:function(){o.SetVisible(false)},"
            + "GetFocusedRowIndex:function(){return parseInt(document.getElementById(id+'_S').value)}};for(var k in p)o[k]=p[k];return o}\n"
            + "function dxGrid(id,f,p){var g=document.getElementById(id),h=document.getElementById(id+'_S'),v=h.value.split(';'),n=parseInt(h.getAttribute('data-size'));"
            + "if(p!=null){v[1]=p;v[0]=p*n}if(f!=null)v[0]=f;h.value=v.join(';');var r=g.getElementsByTagName('tr'),i;"
            + "for(i=0;i<r.length;i++){var k=r[i].getAttribute('data-i');if(k!=null){r[i].style.display=Math.floor(k/n)==v[1]?'':'none';r[i].style.background=k==v[0]?'#cde':''}}"
            + "var a=g.getElementsByTagName('a');for(i=0;i<a.length;i++)if(a[i].getAttribute('data-p')!=null)a[i].style.fontWeight=a[i].getAttribute('data-p')==v[1]?'bold':'';return false}\n";
    }

    /// <summary>Item of a menu, form layout, splitter or button list.</summary>
    public class CollectionItem
    {
        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
    }

    /// <summary>Holds the controls written inside a popup, panel, splitter pane or layout item.</summary>
    public class ContentControl : Control { }
    public class ContentControlCollection : Collection<ContentControl> { }
    public class PopupControlContentControl : ContentControl { }
    public class PanelContent : ContentControl { }
    public class SplitterContentControl : ContentControl { }
    public class LayoutItemNestedControlContainer : ContentControl { }
    public class LayoutItemNestedControlCollection : ContentControlCollection { }
}

namespace DevExpress.Data.Helpers
{
    /// <summary>Reads and compares bound values for the stand-in controls, reports and dashboard.</summary>
    public static class Vinculo
    {
        public static IEnumerable<object> Linhas(object fonte) => (fonte as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>();

        public static object Ler(object item, string campo) => string.IsNullOrEmpty(campo) ? item : DataBinder.Eval(item, campo);

        /// <summary>Values of different types match by their text, so the int 5 finds the decimal 5.</summary>
        public static bool Igual(object a, object b) => Equals(a, b)
            || a != null && b != null && Convert.ToString(a, CultureInfo.InvariantCulture) == Convert.ToString(b, CultureInfo.InvariantCulture);

        /// <summary>Takes "c" as well as "{0:c}".</summary>
        public static string Formatar(object valor, string formato) => string.IsNullOrEmpty(formato) ? Convert.ToString(valor)
            : string.Format(formato.Contains("{0") ? formato : "{0:" + formato + "}", valor);
    }
}
