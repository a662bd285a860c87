/*
 * Turns an existing ASPxPopupControl into a modal window that loads the given URL, centred
 * horizontally, and shows it as soon as the page loads. Size, resizing, dragging, vertical
 * position and title come from the caller.
 */
using System;
using System.Web;
using DevExpress.Web;
using DevExpress.Data.Helpers;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace ObroLor.Backoffice.Web.Library.Dev
{
    public static class PopUpModalDX
    {
        public static void CriarPopupModal(ASPxPopupControl popUp, int height, int width, Boolean allowResize, Boolean allowDragging, PopupVerticalAlign verticalAlign, string titulo, String url)
        {
            popUp.Enabled = true;
            popUp.ContentUrl = url;
            popUp.ShowOnPageLoad = true;
            popUp.Modal = true;
            popUp.Width = Unit.Pixel(width);
            popUp.Height = Unit.Pixel(height);
            popUp.HeaderText = titulo;
            popUp.PopupHorizontalAlign = PopupHorizontalAlign.WindowCenter;
            popUp.PopupVerticalAlign = verticalAlign;
            popUp.ResizingMode = ResizingMode.Live;
            popUp.AllowResize = allowResize;
            popUp.AllowDragging = allowDragging;
            // Only the close button dismisses it. Clicking outside the modal leaves it open.
            popUp.CloseAction = CloseAction.CloseButton;
        }
    }
}
