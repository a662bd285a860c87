using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;

namespace Utils.Classes
{
    /// <summary>
    /// The names after the first five are aliases used by the pages, each equal to one of those
    /// five, so GetAcao compares equal whichever name the link was written with.
    /// </summary>
    public enum AcoesPagina
    {
        Nenhuma = 0,
        Pesquisar = 1,
        Incluir = 2,
        Alterar = 3,
        Excluir = 4,
        Visualizar = 5,

        Default = Nenhuma,
        Consulta = Pesquisar,
        Consultar = Pesquisar,
        Presquisa = Pesquisar,
        Carrega = Pesquisar,
        Carregar = Pesquisar,
        Atualizar = Pesquisar,
        Listar = Pesquisar,
        Retornar = Pesquisar,
        Editar = Pesquisar,
        Navigate = Pesquisar,
        Inclusao = Incluir,
        Inserir = Incluir,
        Cadastrar = Incluir,
        Alteracao = Alterar
    }

    public enum LikePattern
    {
        StartWith = 0,
        EndWith = 1,
        Both = 2,
        None = 3
    }

    /// <summary>
    /// The string is passed by ref so a handler can append to or replace the caller's command.
    /// </summary>
    public delegate void RegisterScript(ref string comandoExtra);

    public static class Utilitarios
    {
        /// <summary>
        /// Nome do parâmetro da query string que leva a ação da página.
        /// </summary>
        private const string ParametroAcao = "Acao";

        #region Mensagens

        /// <summary>
        /// Mostra um alert no navegador ao fim da carga da página; dentro de um UpdatePanel o script
        /// vai pelo ScriptManager.
        /// </summary>
        public static void Alerta(this Control controle, string mensagem)
        {
            RegistraScript(controle, "alert('" + HttpUtility.JavaScriptStringEncode(mensagem) + "');");
        }

        /// <summary>
        /// Mostra o alert e depois navega para a url.
        /// </summary>
        public static void AlertaRedireciona(Control controle, string mensagem, string url)
        {
            RegistraScript(controle, "alert('" + HttpUtility.JavaScriptStringEncode(mensagem) + "'); window.location.href = '" +
                HttpUtility.JavaScriptStringEncode(url) + "';");
        }

        private static void RegistraScript(Control controle, string script)
        {
            // Each script gets its own key, so several alerts in one request are all shown.
            string chave = Guid.NewGuid().ToString();
            if (ScriptManager.GetCurrent(controle.Page) != null)
                ScriptManager.RegisterStartupScript(controle, controle.GetType(), chave, script, true);
            else
                controle.Page.ClientScript.RegisterStartupScript(controle.GetType(), chave, script, true);
        }

        public static string MensagemErro(this Exception erro)
        {
            return "Ocorreu um erro: " + erro.Message;
        }

        #endregion

        #region Navegação

        /// <summary>
        /// Monta a url com a ação e os parâmetros na query string; sem parâmetros só a ação vai.
        /// Os valores saem na cultura corrente, a mesma em que as páginas os leem (decimal.Parse).
        /// </summary>
        public static string Redirecionar(string url, AcoesPagina acao = AcoesPagina.Nenhuma, Hashtable parametros = null)
        {
            StringBuilder destino = new StringBuilder(url + (url.Contains("?") ? "&" : "?") + ParametroAcao + "=" + acao);
            if (parametros != null)
                foreach (DictionaryEntry parametro in parametros)
                    destino.Append("&" + parametro.Key + "=" + HttpUtility.UrlEncode(Convert.ToString(parametro.Value)));
            return destino.ToString();
        }

        public static string Redirecionar(string url, AcoesPagina acao, string nomeParametro, object valor)
        {
            return Redirecionar(url, acao, new Hashtable { { nomeParametro, valor } });
        }

        /// <summary>
        /// Ação da requisição corrente; sem ação na query string é Nenhuma.
        /// </summary>
        public static AcoesPagina GetAcao()
        {
            string acao = HttpContext.Current.Request.QueryString[ParametroAcao];
            return String.IsNullOrEmpty(acao) ? AcoesPagina.Nenhuma : (AcoesPagina)Enum.Parse(typeof(AcoesPagina), acao);
        }

        #endregion

        #region Sessão

        /// <summary>
        /// The key is prefixed with the page's type, so pages that use the same name ("Id",
        /// "Filtros") keep their own values.
        /// </summary>
        public static void AddSession<T>(Page pagina, string chave, T valor)
        {
            pagina.Session[pagina.GetType().FullName + "." + chave] = valor;
        }

        /// <summary>
        /// A missing key gives default(T). With validaSessao, an empty session (expired) is sent to
        /// /SessaoExpirada, as SessionsRep does.
        /// </summary>
        public static T GetSession<T>(Page pagina, string chave, bool validaSessao = true)
        {
            if (validaSessao && pagina.Session.Count == 0)
                pagina.Response.Redirect(Redirecionar("/SessaoExpirada", AcoesPagina.Carregar));
            object valor = pagina.Session[pagina.GetType().FullName + "." + chave];
            return valor == null ? default(T) : (T)valor;
        }

        #endregion

        #region Texto e números

        public static string RemoverAcentos(string texto)
        {
            return new string(texto.Normalize(NormalizationForm.FormD)
                .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray())
                .Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Corta o valor em casas decimais, sem arredondar: 1.239 com 2 casas dá 1.23.
        /// </summary>
        public static decimal Truncar(decimal valor, int casas)
        {
            decimal fator = (decimal)Math.Pow(10, casas);
            return Math.Truncate(valor * fator) / fator;
        }

        #endregion
    }
}
