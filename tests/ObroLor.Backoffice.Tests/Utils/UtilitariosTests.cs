using System.Collections;
using System.IO;
using System.Web;
using Utils.Classes;
using Xunit;

namespace ObroLor.Backoffice.Tests.Utils
{
    public class UtilitariosTests
    {
        private static void Requisicao(string url)
        {
            var partes = url.Split('?');
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost" + partes[0], partes.Length > 1 ? partes[1] : ""),
                new HttpResponse(TextWriter.Null));
        }

        [Fact]
        public void RedirecionarLevaAcaoEValorQueAPaginaDestinoLe()
        {
            try
            {
                // "Atualizar" is one of the names for reloading the list.
                Requisicao(Utilitarios.Redirecionar("/Relatorios/VisualizaRelatorio.aspx", AcoesPagina.Atualizar, "UrlOrigem", "/Caixa?x=1&y=2"));
                Assert.Equal(AcoesPagina.Pesquisar, Utilitarios.GetAcao());
                Assert.Equal("/Caixa?x=1&y=2", HttpContext.Current.Request.QueryString["UrlOrigem"]);

                Requisicao(Utilitarios.Redirecionar("/Agente/Form", AcoesPagina.Inclusao, (Hashtable)null));
                Assert.Equal(AcoesPagina.Incluir, Utilitarios.GetAcao());
                Assert.Single(HttpContext.Current.Request.QueryString);

                Requisicao("/Agente");
                Assert.Equal(AcoesPagina.Nenhuma, Utilitarios.GetAcao());
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        [Fact]
        public void TruncarCortaSemArredondar()
        {
            Assert.Equal(1.23m, Utilitarios.Truncar(1.239m, 2));
            Assert.Equal(-1.2m, Utilitarios.Truncar(-1.29m, 1));
        }
    }
}
