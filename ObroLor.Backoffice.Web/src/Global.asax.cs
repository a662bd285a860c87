using System;
using DevExpress.Web;
using Microsoft.AspNet.WebFormsDependencyInjection.Unity;
using ObroLor.Backoffice.Web.Configuration;
using DevExpress.XtraReports.Parameters;
using System.Web;
using System.Web.Configuration;
using DevExpress.XtraReports.Web;

namespace ObroLor.Backoffice.Web
{
    public class Global_asax : System.Web.HttpApplication
    {
        private void Application_Start(object sender, EventArgs e)
        {
            // REGISTRA O EVENTO DE ERRO NA CHAMADA AOS CALLBACKS
            ASPxWebControl.CallbackError += new EventHandler(Application_Error);

            // CONFIGURA ROTAS
            RouterConfig.RegisterRoutes(System.Web.Routing.RouteTable.Routes);

            // UNITY O CONTAINER DE DEPENDENCY INJECTION
            var unityContainer = this.AddUnity();

            // UNITY PARA INJEÇÃO DE DEPENDENCIA (COLOQUE SEUS MAPEAMENTOS NO ARQUIVO DE DEPENDENCIA)
            DependencyConfig.Register(unityContainer);

            ASPxWebDocumentViewer.StaticInitialize();


        }

        private void Application_End(object sender, EventArgs e)
        {
        }

        private void Application_Error(object sender, EventArgs e)
        {
        }

        private void Session_Start(object sender, EventArgs e)
        {
        }

        private void Session_End(object sender, EventArgs e)
        {
        }

    }
}
