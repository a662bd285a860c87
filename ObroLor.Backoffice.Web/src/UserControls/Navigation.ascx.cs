using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using ObroLor.Backoffice.Web.Classes;
using Utils.Classes;

namespace ObroLor.Backoffice.Web.UserControls
{
    /// <summary>
    /// Menu das páginas que o usuário logado pode ver: os direitos com ExibeMenu 1, em grupos pelo item
    /// pai, por Sequencia, só os que contêm o texto da busca (controle Search ao lado).
    /// </summary>
    public partial class Navigation : UserControl
    {
        protected override void Render(HtmlTextWriter w)
        {
            var direitos = SessionsRep.GetSession(Page, Sessoes.Direitos) as List<ItemAcesso> ?? new List<ItemAcesso>();
            string busca = Parent.Controls.OfType<Search>().FirstOrDefault()?.Texto ?? "";
            var comparador = CultureInfo.CurrentCulture.CompareInfo;

            var grupos = direitos
                .Where(d => d.ExibeMenu == 1 && d.Url != "" && comparador.IndexOf(d.Descricao, busca, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) >= 0)
                .GroupBy(d => d.IdPermissaoPai)
                .Select(g => new { Pai = direitos.FirstOrDefault(d => d.IdItemAcesso == g.Key), Itens = g.OrderBy(d => d.Sequencia) })
                .OrderBy(g => g.Pai?.Sequencia ?? 0);

            w.Write("<ul id=\"" + ClientID + "\">");
            foreach (var grupo in grupos)
            {
                w.Write("<li>" + HttpUtility.HtmlEncode(grupo.Pai?.Descricao) + "<ul>");
                foreach (var item in grupo.Itens)
                    w.Write("<li><a href=\"" + HttpUtility.HtmlAttributeEncode(ResolveUrl("~" + item.Url)) + "\">" + HttpUtility.HtmlEncode(item.Descricao) + "</a></li>");
                w.Write("</ul></li>");
            }
            w.Write("</ul>");
        }
    }
}
