/*
 * Holds one access-permission entry for the list-based access check, which matches Url inside the
 * request path and uses TipoObj to tell pages and queries (0, 1) from action buttons named by
 * NomeObj (2).
 */
using System.Web;

namespace Utils.Classes
{
    /// <summary>
    /// Summary description for ItemAcesso
    /// </summary>
    public class ItemAcesso
    {
        public ItemAcesso()
        {
            
        }

        public int IdItemAcesso { get; set; }

        public string Descricao { get; set; }

        public int Sequencia { get; set; }

        public int Situacao { get; set; }

        public int IdPermissaoPai { get; set; }

        public string Url { get; set; }

        public int ExibeMenu { get; set; }

        public int TipoObj { get; set; }

        public string NomeObj { get; set; }

        /// <summary>
        /// The access check grants each Permite flag only when it equals exactly 1.
        /// </summary>
        public short PermiteVis { get; set; }

        public short PermiteInc { get; set; }

        public short PermiteAlt { get; set; }

        public short PermiteExc { get; set; }
    }
}
