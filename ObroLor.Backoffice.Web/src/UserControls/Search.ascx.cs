using System.Web.UI;
using System.Web.UI.WebControls;

namespace ObroLor.Backoffice.Web.UserControls
{
    /// <summary>
    /// Caixa de busca do menu: o texto postado filtra os itens que o controle Navigation ao lado mostra.
    /// </summary>
    public partial class Search : UserControl
    {
        protected TextBox txtBusca;

        public string Texto => txtBusca.Text.Trim();
    }
}
