using System;
using System.Collections.Generic;
using System.Web.UI;
using Utils.Struct;

namespace Utils.Classes
{
    /// <summary>
    /// Base de todas as páginas: dados do usuário logado, lidos das chaves de sessão que o enum
    /// Sessoes da web nomeia, e as permissões que Seguranca.ControlaAcesso grava.
    /// </summary>
    public class Base : Page
    {
        #region Usuário logado

        public string NomeUsuarioLogado { get { return (string)Session["NomeUsuario_Logado"]; } }

        public int IdUsuarioLogado { get { return Convert.ToInt32(Session["IdUsuario_Logado"]); } }

        public int IdEmpresaLogada { get { return Convert.ToInt32(Session["IdEmpresa_Logado"]); } }

        #endregion

        #region Permissões

        // ControlaAcesso runs only on the first load, so the flags live in ViewState to survive
        // postbacks.
        public bool PermiteIncluir { get { return ViewState["PermiteIncluir"] as bool? ?? false; } set { ViewState["PermiteIncluir"] = value; } }

        public bool PermiteAlterar { get { return ViewState["PermiteAlterar"] as bool? ?? false; } set { ViewState["PermiteAlterar"] = value; } }

        public bool PermiteExcluir { get { return ViewState["PermiteExcluir"] as bool? ?? false; } set { ViewState["PermiteExcluir"] = value; } }

        public bool PermiteVisualizar { get { return ViewState["PermiteVisualizar"] as bool? ?? false; } set { ViewState["PermiteVisualizar"] = value; } }

        public List<BotaoAcao> BotoesAcaoEspecifica { get { return (List<BotaoAcao>)ViewState["BotoesAcaoEspecifica"]; } set { ViewState["BotoesAcaoEspecifica"] = value; } }

        #endregion
    }

    /// <summary>
    /// Páginas de consulta (listas).
    /// </summary>
    public class ConsultaBase : Base
    {
    }

    /// <summary>
    /// Páginas de cadastro (formulários).
    /// </summary>
    public class CadastroBase : Base
    {
    }
}
