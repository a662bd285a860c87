/*
 * Stores and reads values in the ASP.NET session, keyed by the member name of the Sessoes enum.
 * AddSession looks up the SessionType attribute on that member and refuses any value whose runtime
 * type name differs from it. GetSession<T> treats an empty session as expired and redirects to the
 * SessaoExpirada route. The untyped GetSession returns the raw entry with no check. Menu reads
 * some of these entries by literal string, so renaming an enum member breaks those reads.
 */
using Utils.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;

namespace ObroLor.Backoffice.Web.Classes
{
    public static class SessionsRep
    {
        public static object Utils { get; internal set; }

        public static void AddSession(Page pagina, Sessoes sessao, object valor)
        {
            Type tipoSessao = sessao.GetType();
            // Reflection finds the enum field named by the value and reads its attributes;
            // SingleOrDefault throws if the field carries more than one SessionType attribute.
            var attrs = tipoSessao.GetField(sessao.ToString()).GetCustomAttributes(false).OfType<SessionTypeAttribute>();
            SessionTypeAttribute atr = attrs.SingleOrDefault();

            if (atr == null) { throw new Exception("Atributo SessionType não configurado para o enum " + sessao.ToString()); }
            else if (valor.GetType().Name != atr.Type.Name) { throw new Exception("Quando a sessão utilizada for " + sessao.ToString() + ", o tipo do objeto a ser passado deve ser obrigatóriamente " + atr.Type.Name); }

            pagina.Session[sessao.ToString()] = valor;
        }
        public static T GetSession<T>(Page pagina, Sessoes sessao)
        {
            // An empty session counts as expired. Once entries exist, a missing key is not caught
            // here.
            if (pagina.Session.Count == 0)
            {
                pagina.Session.Clear();
                pagina.Response.Redirect(global::Utils.Classes.Utilitarios.Redirecionar("/SessaoExpirada", global::Utils.Classes.AcoesPagina.Carregar, null));
                return default(T);
            }
            // If other entries exist but this key is absent, the cast yields null for reference
            // types and throws for value types, for example GetSession<int> of IdUsuario_Logado.
            return (T)pagina.Session[sessao.ToString()];
        }
        /// <summary>
        /// Returns null for a missing key and never redirects, so callers can test whether an entry
        /// is present.
        /// </summary>
        public static object GetSession(Page pagina, Sessoes sessao)
        {
            return pagina.Session[sessao.ToString()];
        }
    }

    /// <summary>
    /// Each member is a session key, and its attribute names the type that AddSession demands for
    /// it.
    /// </summary>
    public enum Sessoes
    {
        [SessionType(typeof(int))]
        IdUsuario_Logado,
        [SessionType(typeof(string))]
        NomeUsuario_Logado,
        [SessionType(typeof(string))]
        LoginUsuario_Logado,
        [SessionType(typeof(int))]
        IdEmpresa_Logado,
        [SessionType(typeof(string))]
        NomeEmpresa_Logado,
        [SessionType(typeof(int))]
        IdProfissional_Logado,
        [SessionType(typeof(int))]
        NumDias_Expiracao,
        [SessionType(typeof(string))]
        AlteraSenha_Login,
        [SessionType(typeof(DateTime))]
        DataHora_Logon,
        [SessionType(typeof(int))]
        Dados_Pesquisa,
        [SessionType(typeof(int))]
        Filtros_Pesquisa,
        [SessionType(typeof(List<ItemAcesso>))]
        Direitos
    }
}
