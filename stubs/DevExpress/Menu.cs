// Stands in for the DevExpress ASP.NET menu (not served by any registry): items as buttons that post
// back and raise ItemClick (data-name holds the item's Name), links for items with NavigateUrl, and
// item templates in the control tree.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web.UI;

namespace DevExpress.Web
{
    public class ASPxMenu : ASPxWebControl, IPostBackEventHandler
    {
        public MenuItemCollection Items { get; } = new MenuItemCollection();
        public event MenuItemEventHandler ItemClick;

        protected override IEnumerable<CollectionItem> ItensComEstado => Items.Todos();

        /// <summary>Each template is instantiated once, so the controls in it are fields of the page.</summary>
        protected override IEnumerable<Control> CriarConteudos()
        {
            foreach (var item in Items.Todos().Where(i => i.Template != null))
            {
                item.Conteiner = new MenuItemTemplateContainer();
                item.Template.InstantiateIn(item.Conteiner);
                yield return item.Conteiner;
            }
        }

        /// <summary>The argument is the item's position among all items, nested ones included.</summary>
        void IPostBackEventHandler.RaisePostBackEvent(string argumento) =>
            ItemClick?.Invoke(this, new MenuItemEventArgs(Items.Todos().ElementAt(int.Parse(argumento))));

        protected override void RenderContents(HtmlTextWriter w) => Escrever(w, Items, Items.Todos().ToList());

        void Escrever(HtmlTextWriter w, MenuItemCollection itens, List<MenuItem> todos)
        {
            foreach (var item in itens.Where(i => i.Visible))
            {
                if (item.Conteiner != null) item.Conteiner.RenderControl(w);
                else if (item.NavigateUrl != null) w.Write("<a href=\"" + Cod(ResolveUrl(item.NavigateUrl)) + "\">" + Cod(item.Text) + "</a>");
                else w.Write("<button type=\"button\" onclick=\"" + PostBack(todos.IndexOf(item).ToString()) + "\" data-name=\"" + Cod(item.Name) + "\"" + (item.Enabled ? "" : " disabled") + ">" + Cod(item.Text) + "</button>");
                if (item.Items.Count > 0)
                {
                    w.Write(" <span>[ ");
                    Escrever(w, item.Items, todos);
                    w.Write("]</span>");
                }
                w.Write(" ");
            }
        }
    }

    public class MenuItem : CollectionItem
    {
        internal Control Conteiner;

        public string Text { get; set; }
        public string NavigateUrl { get; set; }
        public MenuItemCollection Items { get; } = new MenuItemCollection();

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(MenuItemTemplateContainer)), TemplateInstance(TemplateInstance.Single)]
        public ITemplate Template { get; set; }

        /// <summary>Finds a control of the item's template.</summary>
        public Control FindControl(string id) => Conteiner?.FindControl(id);
    }

    public class MenuItemTemplateContainer : Control, INamingContainer { }

    public class MenuItemCollection : Collection<MenuItem>
    {
        /// <summary>Searches nested items too.</summary>
        public MenuItem FindByName(string name) => Todos().FirstOrDefault(i => i.Name == name);

        internal IEnumerable<MenuItem> Todos() => this.SelectMany(i => new[] { i }.Concat(i.Items.Todos()));
    }

    public class MenuItemEventArgs : EventArgs
    {
        public MenuItemEventArgs(MenuItem item) { Item = item; }
        public MenuItem Item { get; }
    }

    public delegate void MenuItemEventHandler(object source, MenuItemEventArgs e);
}
