using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Security;
using System.Web.UI;
using Utils.Struct;
using System.Web;

namespace Utils.Classes
{
    /// <summary>
    /// Summary description for Seguranca
    /// </summary>
    public class Seguranca
    {
        #region Controle de Cookie
        /// <summary>
        /// Reads the forms-authentication cookie and copies the ticket's name and user data into
        /// session. Returns false when the cookie is missing, cannot be decrypted, or its user data
        /// does not have the expected shape.
        /// </summary>
        public static bool ObterCookieAutenticacao(Page pagina)
        {
            string cookieName = FormsAuthentication.FormsCookieName;

            HttpCookie authCookie = pagina.Request.Cookies[cookieName];

            if (authCookie == null)
                // Existing cookie not found.
                return false;

            FormsAuthenticationTicket authTicket = null;

            try
            {
                // Decrypt throws on a tampered or malformed value, so the catch turns that into a
                // plain false instead of an error page.
                authTicket = FormsAuthentication.Decrypt(authCookie.Value);
            }
            catch
            {
                // Invalid cookie.
                return false;
            }

            // Sanity-check the ticket
            if (authTicket == null)
                return false;

            try
            {
                pagina.Session["LoginUsuario_Logado"] = authTicket.Name;

                // The user data must hold at least seven '&'-separated fields in fixed order;
                // fewer fields throw IndexOutOfRange, which the catch below turns into false. A
                // '&' inside a name shifts every later field.
                string[] arrayUserData = authTicket.UserData.Split('&');

                // Exemplo do array: idModulo&idUsuario&NomeCompleto&AlteraSenha&idEmpresa&nomeEmpresa&dataHoraLogon
                // Obter id do módulo
                string valor;
                // Each field is checked by name but read by position, so a field out of place is
                // silently skipped rather than looked up elsewhere.
                if (arrayUserData[0].Contains("idModulo"))
                {
                    valor = arrayUserData[0].Replace("idModulo=", String.Empty);
                    // Any module other than "PortalUsuario", including an empty value, sends
                    // logout to the access-control login page.
                    if (valor == "PortalUsuario")
                        pagina.Session["PAGINASAIR"] = "/PortalUsuario/Default.aspx";
                    else
                        pagina.Session["PAGINASAIR"] = "/ControleAcesso/Login/Login.aspx";
                }

                // Obter id do usuário
                if (arrayUserData[1].Contains("idUsuario"))
                {
                    valor = arrayUserData[1].Replace("idUsuario=", String.Empty);
                    // A non-numeric id makes Convert throw and the whole read fail, even though
                    // earlier fields were already written to session.
                    pagina.Session["IdUsuario_Logado"] = Convert.ToInt32(valor);
                }

                // Obter nome do usuário
                if (arrayUserData[2].Contains("NomeCompleto"))
                {
                    valor = arrayUserData[2].Replace("NomeCompleto=", String.Empty);
                    pagina.Session["NomeUsuario_Logado"] = valor;
                }

                // Obter flag setado caso precise alterar a senha
                if (arrayUserData[3].Contains("AlteraSenha"))
                {
                    valor = arrayUserData[3].Replace("AlteraSenha=", String.Empty);
                    pagina.Session["AlteraSenha_Login"] = valor;
                }

                // Obter id da empresa logada
                if (arrayUserData[4].Contains("idEmpresa"))
                {
                    valor = arrayUserData[4].Replace("idEmpresa=", String.Empty);
                    pagina.Session["IdEmpresa_Logado"] = Convert.ToInt32(valor);
                }

                // Obter nome da empresa
                if (arrayUserData[5].Contains("nomeEmpresa"))
                {
                    valor = arrayUserData[5].Replace("nomeEmpresa=", String.Empty);
                    pagina.Session["NomeEmpresa_Logado"] = valor;
                }

                // Obter data/hora do logon
                if (arrayUserData[6].Contains("dataHoraLogon"))
                {
                    valor = arrayUserData[6].Replace("dataHoraLogon=", String.Empty);
                    // Parsed with the server's current culture, so the date text must be written
                    // in a format that culture accepts.
                    pagina.Session["DataHora_Logon"] = Convert.ToDateTime(valor);
                }

                return true;
            }
            catch
            {
                // Session keys set before the failure stay set; callers should treat false as not
                // signed in regardless.
                return false;
            }
        }

        /// <summary>
        /// Método responsável por criar cookie em questões em minutos
        /// </summary>
        /// <param name="Usuario">Código do usuário</param>
        /// <param name="minutos">Minutos, por exemplo, 60 irá criar os cookie com tempo de vida de 1 horas</param>
        /// <returns>True se ok, False caso contrário</returns>
        public static bool CriarCookieAutenticacao(Page pagina, string Usuario, int minutos, string dadosUsuario)
        {
            try
            {
                string eticketStr;

                // Version 1, non-persistent ticket, so the cookie itself has no expiry and lasts
                // only for the browser session; the ticket expiry is now plus minutes, e.g. 60
                // gives one hour.
                FormsAuthenticationTicket ticket = new FormsAuthenticationTicket(
                1,
                Usuario,
                DateTime.Now,
                DateTime.Now.AddMinutes(minutos),
                false,
                dadosUsuario);

                eticketStr = FormsAuthentication.Encrypt(ticket);

                HttpCookie authCookie = new HttpCookie(FormsAuthentication.FormsCookieName, eticketStr);

                // Only adds the cookie to the response; it is not readable through Request until
                // the next request.
                pagina.Response.Cookies.Add(authCookie);

                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Método responsável por controlar permissões específicas dentro de uma página (funcionalidade da página)
        /// </summary>
        /// <param name="pagina">página</param>
        /// <param name="NomeOperacaoRestrita">nome do controle (ex: botão, menu, aba, etc) que se deseja restringir</param>
        /// <param name="URL">caso a operação restrita esteja em uma página diferente, passar a URL da página aqui, caso contrário, essa URL será comparada com a URL da página corrente, e não terá a restrição.</param>
        /// <param name="dtPermissoes">datatable das permissões</param>
        public static bool ControlaOperacaoRestrita(Page pagina, string NomeOperacaoRestrita, string URL, DataTable dtPermissoes)
        {
            // Returns true only when a type 3 row for the name exists and its URL rule matches.
            // With a URL argument, the row must have a URL contained in the current file path;
            // without one, the row must have no URL. Only the first matching row is considered.
            try
            {
                DataRow[] dr;

                // - 3 = Operação restrita
                if (URL != null && URL != String.Empty)
                {
                    // Single quotes are doubled so the name can sit inside the DataTable filter
                    // literal.
                    dr = dtPermissoes.Select("TIPOOBJ = 3 AND NOMEOBJ = '" + NomeOperacaoRestrita.Trim().Replace("'", "''") + "'");
                    if (dr != null && dr.Length > 0)
                    {
                        if (dr[0]["URL"] != DBNull.Value)
                        {
                            // The URL argument's value is not compared; it only selects this
                            // branch, and the match is against the current request path.
                            if (!pagina.Request.FilePath.ToString().ToLower().Contains(dr[0]["URL"].ToString().ToLower()))
                                dr = null;
                        }
                        else
                            dr = null;
                    }
                    else
                        dr = null;
                }
                else
                {
                    dr = dtPermissoes.Select("TIPOOBJ = 3 AND NOMEOBJ = '" + NomeOperacaoRestrita.Trim().Replace("'", "''") + "'");
                    if (dr != null && dr.Length > 0)
                    {
                        if (dr[0]["URL"] != DBNull.Value)
                            dr = null;
                    }
                    else
                        dr = null;
                }

                if (dr != null && dr.Length > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception e)
            {
                // Rethrowing keeps only the message; the original stack trace and exception type
                // are lost.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Método responsável por controlar o acesso às páginas de uma aplicação
        /// </summary>
        /// <param name="pagina">página</param>
        /// <param name="dtPermissoes">datatable das permissões</param>
        /// <returns>returna as propriedades da página correspondente</returns>
        public static void ControlaAcesso(Page pagina, DataTable dtPermissoes)
        {
            // Checks the current request against the permission rows, sets the page's allow flags,
            // collects type 2 buttons, and signs out and redirects when no type 0 or 1 row
            // matches.
            bool paginaPermitida = false;//a página por padrão é inválida

            List<BotaoAcao> lstBotaoAcao = new List<BotaoAcao>();

            //Percorre o datatable para validar os acessos
            for (int i = 0; i < dtPermissoes.Rows.Count; i++)
            {
                // - 0 = Página (página completa - adm de cadastros, por exemplo)
                if (dtPermissoes.Rows[i]["URL"].ToString() != String.Empty)
                {
                    // - 0 = Página
                    // - 1 = Consulta
                    // - 2 = Botão (botão Refresh, botão Dscto), Botão de ação específica
                    // - 3 = Operação restrita
                    if (dtPermissoes.Rows[i]["TIPOOBJ"].ToString() == "0" || dtPermissoes.Rows[i]["TIPOOBJ"].ToString() == "1")
                    {
                        // Match is a case-insensitive substring test, so a short URL such as
                        // "/Cad" matches every path containing it.
                        if (pagina.Page.Request.FilePath.ToString().ToLower().Contains(dtPermissoes.Rows[i]["URL"].ToString().ToLower()))
                        {
                            paginaPermitida = true;

                            // Poder ser página de consulta ou página adm de cadastro
                            if (pagina is ConsultaBase)
                            {
                                ((ConsultaBase)pagina).PermiteIncluir = dtPermissoes.Rows[i]["PERMITEINC"].ToString() == "1";
                                ((ConsultaBase)pagina).PermiteAlterar = dtPermissoes.Rows[i]["PERMITEALT"].ToString() == "1";
                                ((ConsultaBase)pagina).PermiteExcluir = dtPermissoes.Rows[i]["PERMITEEXC"].ToString() == "1";
                                ((ConsultaBase)pagina).PermiteVisualizar = dtPermissoes.Rows[i]["PERMITEVIS"].ToString() == "1";
                            }
                            // This row is not a button row; the scan goes on so that type 2 rows
                            // after it are collected too.
                            continue;
                        }
                    }
                }

                if (dtPermissoes.Rows[i]["URL"].ToString() != String.Empty &&
                dtPermissoes.Rows[i]["TIPOOBJ"].ToString() == "2" && dtPermissoes.Rows[i]["NOMEOBJ"].ToString() != String.Empty && pagina.Page.Request.FilePath.ToString().ToLower().Contains(dtPermissoes.Rows[i]["URL"].ToString().ToLower()))
                {
                    BotaoAcao botao = new BotaoAcao();
                    botao.nomeBotao = dtPermissoes.Rows[i]["NOMEOBJ"].ToString();
                    lstBotaoAcao.Add(botao);
                    if (pagina is ConsultaBase)
                        ((ConsultaBase)pagina).BotoesAcaoEspecifica = lstBotaoAcao;
                    else if (pagina is CadastroBase)
                        ((CadastroBase)pagina).BotoesAcaoEspecifica = lstBotaoAcao;
                }
            }

            if (!paginaPermitida)//caso não tenha acesso a página, a mesma será fechada e redirecionada à raiz
            {
                // Session is cleared and the ticket removed before redirecting so the user cannot
                // keep using the denied session.
                pagina.Page.Session.Clear();
                FormsAuthentication.SignOut();
                // Redirect ends the response by default, so the return is only reached if that
                // behaviour is changed.
                pagina.Page.Response.Redirect("~/Default.aspx");
                return;
            }

            // Button images are applied only for permitted pages.
            ControlaImagensBotoesPaginas(pagina);
        }

        /// <summary>
        /// Método responsável por controlar o acesso às páginas de uma aplicação
        /// </summary>
        /// <param name="pagina">página</param>
        /// <param name="permissoes">lista das permissões</param>
        /// <returns>returna as propriedades da página correspondente</returns>
        public static void ControlaAcesso(Page pagina, List<ItemAcesso> permissoes)
        {
            // List-based variant; unlike the DataTable one it also sets CadastroBase's allow flags,
            // and shows an alert instead of signing out.
            bool paginaPermitida = false;//a página por padrão é inválida

            List<BotaoAcao> lstBotaoAcao = new List<BotaoAcao>();

            //Percorre a lista para validar os acessos
            for (int i = 0; i < permissoes.Count; i++)
            {
                // - 0 = Página (página completa - adm de cadastros, por exemplo)
                if (permissoes[i].Url.ToString() != String.Empty)
                {
                    // - 0 = Página
                    // - 1 = Consulta
                    // - 2 = Botão (botão Refresh, botão Dscto), Botão de ação específica
                    // - 3 = Operação restrita
                    if (permissoes[i].TipoObj.ToString() == "0" || permissoes[i].TipoObj.ToString() == "1")
                    {
                        // Without a break, a later matching row overwrites the allow flags set by
                        // an earlier one, so the last match wins.
                        if (pagina.Page.Request.FilePath.ToString().ToLower().Contains(permissoes[i].Url.ToString().ToLower()))
                        {
                            paginaPermitida = true;

                            // Poder ser página de consulta ou página adm de cadastro
                            if (pagina is ConsultaBase)
                            {
                                ((ConsultaBase)pagina).PermiteIncluir = permissoes[i].PermiteInc.ToString() == "1";
                                ((ConsultaBase)pagina).PermiteAlterar = permissoes[i].PermiteAlt.ToString() == "1";
                                ((ConsultaBase)pagina).PermiteExcluir = permissoes[i].PermiteExc.ToString() == "1";
                                ((ConsultaBase)pagina).PermiteVisualizar = permissoes[i].PermiteVis.ToString() == "1";
                            }
                            else if (pagina is CadastroBase)
                            {
                                ((CadastroBase)pagina).PermiteIncluir = permissoes[i].PermiteInc.ToString() == "1";
                                ((CadastroBase)pagina).PermiteAlterar = permissoes[i].PermiteAlt.ToString() == "1";
                                ((CadastroBase)pagina).PermiteExcluir = permissoes[i].PermiteExc.ToString() == "1";
                                ((CadastroBase)pagina).PermiteVisualizar = permissoes[i].PermiteVis.ToString() == "1";
                            }
                        }
                    }
                }

                // All type 2 rows are collected here whatever their position, since the loop never
                // stops early.
                if (permissoes[i].Url.ToString() != String.Empty &&
                    permissoes[i].TipoObj.ToString() == "2" && permissoes[i].NomeObj.ToString() != String.Empty &&
                    pagina.Page.Request.FilePath.ToString().ToLower().Contains(permissoes[i].Url.ToString().ToLower()))
                {
                    BotaoAcao botao = new BotaoAcao();
                    botao.nomeBotao = permissoes[i].NomeObj.ToString();
                    lstBotaoAcao.Add(botao);
                    // The same list instance is assigned each time, so the page ends with every
                    // matching button.
                    if (pagina is ConsultaBase)
                    {
                        ((ConsultaBase)pagina).BotoesAcaoEspecifica = lstBotaoAcao;
                    }
                    else if (pagina is CadastroBase)
                    {
                        ((CadastroBase)pagina).BotoesAcaoEspecifica = lstBotaoAcao;
                    }
                }
            }

            if (!paginaPermitida)//caso não tenha acesso a página, a mesma será fechada e redirecionada à raiz
            {
                // The session and authentication ticket are left intact; only the page is refused.
                Utilitarios.AlertaRedireciona(pagina, "Acesso Negado a essa Página!", Utilitarios.Redirecionar("/Default.aspx", AcoesPagina.Nenhuma, null));
            }
        }

        /// <summary>
        /// Controla a mudança de imagem dos botões conforme os Status vindos da sessão
        /// </summary>
        /// <param name="pagina">Página para aplicar o controle</param>
        public static void ControlaImagensBotoesPaginas(Control pagina)
        {
            // Applies image overrides from the application-wide "BOTOES" table to HoverImageButton
            // controls on pages whose path contains the row's URL.
            try
            {
                DataTable dt = (DataTable)pagina.Page.Application["BOTOES"];
                if (dt != null)
                {
                    // Makes both the LIKE match on URL and string comparisons ignore case.
                    dt.CaseSensitive = false;
                    // The path is the literal and URL the pattern, so each row matches when its
                    // URL appears anywhere in the path.
                    foreach (DataRow linha in dt.Select("'" + pagina.Page.Request.Path.ToString().Replace("'", "''") + "' LIKE '%'+URL+'%'"))
                    {
                        // Rows with no image at all are skipped to avoid walking the control tree
                        // for nothing.
                        if ((linha["IMAGEMATIVA"] != DBNull.Value && linha["IMAGEMATIVA"].ToString() != String.Empty) ||
                            (linha["IMAGEMHOVER"] != DBNull.Value && linha["IMAGEMHOVER"].ToString() != String.Empty) ||
                            (linha["IMAGEMDESAT"] != DBNull.Value && linha["IMAGEMDESAT"].ToString() != String.Empty))
                            ProcuraBotao(pagina, linha);
                    }
                }
                return;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Troca a imagem do botão setado como parametro pelo linha selecionada
        /// </summary>
        private static void TrocaImagemBotao(Control pagina, DataRow linha)
        {
            // Button IDs and NOMEOBJ are compared case-insensitively; only non-empty columns
            // replace the current image.
            if (((Utils.Controls.HoverImageButton)pagina).ID.ToUpper() == linha["NOMEOBJ"].ToString().ToUpper())
            {

                if (linha["IMAGEMATIVA"] != DBNull.Value && linha["IMAGEMATIVA"].ToString() != String.Empty)
                    ((Utils.Controls.HoverImageButton)pagina).ImageUrl = linha["IMAGEMATIVA"].ToString();
                if (linha["IMAGEMDESAT"] != DBNull.Value && linha["IMAGEMDESAT"].ToString() != String.Empty)
                    ((Utils.Controls.HoverImageButton)pagina).DisabledImageUrl = linha["IMAGEMDESAT"].ToString();
                if (linha["IMAGEMHOVER"] != DBNull.Value && linha["IMAGEMHOVER"].ToString() != String.Empty)
                    ((Utils.Controls.HoverImageButton)pagina).HoverImageUrl = linha["IMAGEMHOVER"].ToString();

            }
        }

        /// <summary>
        /// Procura o botão a ser tratado pelas configurações vindas da tabela
        /// </summary>
        private static void ProcuraBotao(Control pagina, DataRow linha)
        {
            // Recursive walk over the control tree; the exact type check means subclasses of
            // HoverImageButton are not handled.
            if (pagina.Controls.Count > 0)
            {
                foreach (System.Web.UI.Control child in pagina.Controls)
                {
                    if (pagina.GetType() == typeof(Utils.Controls.HoverImageButton))
                    {
                        TrocaImagemBotao(pagina, linha);
                    }
                    else
                    {
                        ProcuraBotao(child, linha);
                    }
                }
            }
            else
            {
                if (pagina.GetType() == typeof(Utils.Controls.HoverImageButton))
                {
                    TrocaImagemBotao(pagina, linha);
                }
            }
        }

        /// <summary>
        /// Valida o acesso de acordo com a url setada e os acessos de permissões do usuário logado
        /// </summary>
        /// <param name="url">Url para identificar se o acesso é válido</param>
        /// <returns>valida se o acesso é valido ou não</returns>
        public static bool ValidaAcessoUrl(string url, DataTable dtPermissao)
        {
            try
            {
                // True when any non-empty permission URL is a case-sensitive substring of the
                // given url; a null table or any error gives false.
                bool acesso = false;
                if (dtPermissao != null)
                {
                    for (int i = 0; i < dtPermissao.Rows.Count; i++)
                    {
                        if (dtPermissao.Rows[i]["URL"].ToString() != String.Empty && url.Contains(dtPermissao.Rows[i]["URL"].ToString()))
                        {
                            acesso = true;
                            break;
                        }
                    }
                }
                return acesso;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Valida o acesso aos módulo.
        /// </summary>
        /// <param name="siglaModulo">Parâmetro da sigla do módulo.</param>
        /// <param name="dtPermissao">DataTable dos direitos de acesso.</param>
        /// <returns>Retorno de true ou false dizendo se o módulo é válido.</returns>
        public static bool ValidaAcessoModulo(string siglaModulo, DataTable dtPermissao)
        {
            try
            {
                bool acesso = false;
                if (dtPermissao != null)
                {
                    // A null sigla becomes an empty string, and quotes are doubled for the filter
                    // literal.
                    acesso = dtPermissao.Select("SIGLAMODULO = '" + (siglaModulo ?? String.Empty).Replace("'", "''") + "'").Length > 0;
                }
                return acesso;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Retorna se o botão de ação específica está autorizado
        /// </summary>
        /// <param name="botoesAcaoEspecifica">List<BotaoAcao> com os botões</param>
        /// <param name="nomeBotao">nome do botão</param>
        /// <returns>true se está autorizado, false caso contrário</returns>
        public static bool HabilitaBotaoAcaoEspecifica(List<BotaoAcao> botoesAcaoEspecifica, string nomeBotao)
        {
            try
            {
                if (botoesAcaoEspecifica != null)
                {
                    // Names must match exactly, including case; a null list means no button is
                    // authorized.
                    return botoesAcaoEspecifica.Exists(delegate(BotaoAcao btn) { return btn.nomeBotao == nomeBotao; });
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Obter permissões
        /// Direito:: 1 é Consultar, 2 é Incluir, 3 é Excluir, 4 é Alterar, 9 é Total de Acesso
        /// </summary>
        /// <param name="right">Int com os direitos</param>
        /// <param name="dt">Datatable com os direitos cadastrados</param>
        /// <returns>retornará True caso existam ocorrências e False caso não existam ocorrências</returns>
        public static bool GetRight(int right, DataTable dt)
        {
            // Throws if dt is null or has no Direito column; right is an int, so the filter cannot
            // be broken by quoting.
            return dt.Select("Direito = " + right).Length > 0;
        }

        /// <summary>
        /// Obter permissões
        /// Direito:: 1 é Consultar, 2 é Incluir, 3 é Excluir, 4 é Alterar, 9 é Total de Acesso
        /// </summary>
        /// <param name="right">Int com os direitos</param>
        /// <param name="direitos">IEnumerable de inteiros com os direitos cadastrados</param>
        /// <returns>retornará True caso existam ocorrências e False caso não existam ocorrências</returns>
        public static bool GetRight(int right, IEnumerable<short?> direitos)
        {
            // Null entries never match, since a null short? compared with an int is false.
            return direitos.Any(t => t == right);
        }
    }
}
