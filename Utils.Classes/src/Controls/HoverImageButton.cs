using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Utils.Controls
{
    /// <summary>
    /// ImageButton que mostra DisabledImageUrl quando desabilitado e troca para HoverImageUrl com o
    /// mouse em cima.
    /// </summary>
    public class HoverImageButton : ImageButton
    {
        public string DisabledImageUrl { get { return (string)ViewState["DisabledImageUrl"]; } set { ViewState["DisabledImageUrl"] = value; } }

        public string HoverImageUrl { get { return (string)ViewState["HoverImageUrl"]; } set { ViewState["HoverImageUrl"] = value; } }

        /// <summary>
        /// Render runs after the view state is saved, so the swaps below do not persist.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (!IsEnabled && !String.IsNullOrEmpty(DisabledImageUrl))
                ImageUrl = DisabledImageUrl;
            else if (!String.IsNullOrEmpty(HoverImageUrl))
            {
                Attributes["onmouseover"] = "this.src='" + ResolveClientUrl(HoverImageUrl) + "'";
                Attributes["onmouseout"] = "this.src='" + ResolveClientUrl(ImageUrl) + "'";
            }
            base.Render(writer);
        }
    }
}
