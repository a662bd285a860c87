/*
 * Moves an ASPxGridView to the page that holds the row with a given key and focuses that row. If
 * the key is not found, it goes back to the first page.
 */
using System.Web;
using DevExpress.Web;

namespace ObroLor.Backoffice.Web.Library.Dev
{
    public static class GridViewDX
    {
        //#############################################################################

        #region [-- ALTERA O ÎNDICE DA PÁGINA QUE CONTÉM O REGISTRO --]

        public static void PosicionaLinha(ASPxGridView grid, string keyValue)
        {
            // Returns -1 when the key is not among the visible rows, for example when it has been
            // filtered out.
            int visibleRowIndex = grid.FindVisibleIndexByKeyValue(keyValue);
            if (visibleRowIndex < 0)
            {
                grid.PageIndex = 0;
                return;
            }
            else
            {
                if (!IsRowVisibleOnScreen(grid, visibleRowIndex))
                {
                    // Integer division gives the zero-based page: with PageSize 10, row 25 is on
                    // page 2.
                    grid.PageIndex = visibleRowIndex / grid.SettingsPager.PageSize;
                }
            }
            grid.FocusedRowIndex = visibleRowIndex;
        }

        #endregion

        #region [-- VERIFICA SE O REGISTRO ESTÁ NA PÁGINA ATUAL --]

        private static bool IsRowVisibleOnScreen(ASPxGridView grid, int rowIndex)
        {
            int pageSize = grid.SettingsPager.PageSize;
            int firstVisibleRowIndex = grid.PageIndex * pageSize;
            // This bound is exclusive: page 1 at size 10 covers rows 10 to 19.
            int lastVisibleRowIndex = firstVisibleRowIndex + pageSize;
            return rowIndex >= firstVisibleRowIndex && rowIndex < lastVisibleRowIndex;
        }

        #endregion
        //#############################################################################
    }
}
