/*
 * Registers extensionless URLs that ASP.NET routing maps to physical .aspx pages. Most screens get
 * a list URL pointing to a Con page and a "/Form" URL pointing to a Cad page. Redirects elsewhere,
 * such as the one to "/SessaoExpirada" in SessionsRep, depend on these URL strings staying the
 * same. Route names must be unique within the collection, because adding a duplicate name makes
 * RouteCollection throw.
 */
using System.Web;
using System.Web.Routing;

namespace ObroLor.Backoffice.Web.Configuration
{
    internal static class RouterConfig
    {
        internal static void RegisterRoutes(RouteCollection routes)
        {
            routes.MapPageRoute("HomeRoute", "Home", "~/Default.aspx");
            routes.MapPageRoute("LoginRouter", "Login", "~/Login.aspx");
            routes.MapPageRoute("AlterarSenhaRouter", "AlterarSenha", "~/AlterarSenha.aspx");
            // The expired-session URL leads to the same Login page as "Login". This gives an empty
            // session in SessionsRep.GetSession a landing point without a separate page.
            routes.MapPageRoute("SessaoExpiradaRouter", "SessaoExpirada", "~/Login.aspx");

            routes.MapPageRoute("AgenteTipoConsultaRouter", "TipoAgente", "~/Pages/Agente/Tipo/ConAgenteTipo.aspx");
            // A "/Form" URL is more specific than its list URL and does not collide with it,
            // because page routes match whole segments.
            routes.MapPageRoute("AgenteTipoCadastroRouter", "TipoAgente/Form", "~/Pages/Agente/Tipo/CadAgenteTipo.aspx");
            routes.MapPageRoute("AgenteConsultaRouter", "Agente", "~/Pages/Agente/ConAgente.aspx");
            routes.MapPageRoute("AgenteCadastroRouter", "Agente/Form", "~/Pages/Agente/CadAgente.aspx");
            routes.MapPageRoute("AgenteConfigConsultaRouter", "ConfigAgente", "~/Pages/Agente/Config/ConAgenteConfig.aspx");
            routes.MapPageRoute("AgenteConfigCadastroRouter", "ConfigAgente/Form", "~/Pages/Agente/Config/CadAgenteConfig.aspx");
            routes.MapPageRoute("DispositivoConsultaRouter", "Dispositivo", "~/Pages/Dispositivo/ConDispositivo.aspx");
            routes.MapPageRoute("DispositivoCadastroRouter", "Dispositivo/Form", "~/Pages/Dispositivo/CadDispositivo.aspx");
            routes.MapPageRoute("AgenteUsuarioConsultaRouter", "UsuarioAgente", "~/Pages/Agente/Usuario/ConAgenteUsuario.aspx");
            routes.MapPageRoute("AgenteUsuarioCadastroRouter", "UsuarioAgente/Form", "~/Pages/Agente/Usuario/CadAgenteUsuario.aspx");
            routes.MapPageRoute("TransacaoCTConsultaRouter", "TransacaoCT", "~/Pages/Transacao/ConTransacaoCT.aspx");
            // This route points to a Cad page even though its name says Consulta; the URL is what
            // callers use.
            routes.MapPageRoute("ReembolsoTransacaoCTConsultaRouter", "ReembolsoTransacaoCT", "~/Pages/Transacao/CadReembolsoTransacaoCT.aspx");
            routes.MapPageRoute("CaixaConsultaRouter", "Caixa", "~/Pages/Caixa/ConCaixa.aspx");
            routes.MapPageRoute("TituloConsultaRouter", "Titulo", "~/Pages/Caixa/Titulo/ConCaixaTitulo.aspx");
            routes.MapPageRoute("MovimentoConsultaRouter", "Movimento", "~/Pages/Movimento/ConMovimento.aspx");
            routes.MapPageRoute("ConciliacaoConsultaRouter", "Conciliacao", "~/Pages/Conciliacao/ConConciliacao.aspx");
            
            // The dashboard has a single page and no Form route.
            routes.MapPageRoute("DashboardDispositivosRouter", "DashboardDispositivos", "~/Pages/Dashboard/DashboardDispositivos.aspx");
        }
    }
}
