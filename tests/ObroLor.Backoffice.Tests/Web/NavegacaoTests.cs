using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace ObroLor.Backoffice.Tests.Web
{
    [Collection("Web")]
    public class NavegacaoTests
    {
        readonly SiteFixture site;

        public NavegacaoTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>Endereços dos links do menu de navegação, na ordem.</summary>
        public static List<string> Menu(Pagina pagina) =>
            Regex.Matches(Regex.Match(pagina.Html, "Navigation1\">(.*?)</div>", RegexOptions.Singleline).Groups[1].Value, "href=\"([^\"]*)\"")
                .Cast<Match>().Select(m => m.Groups[1].Value).ToList();

        static bool PainelVisivel(Pagina pagina) => !Regex.IsMatch(pagina.Html, "NavigationPanel\"[^>]*display:none");

        [Fact]
        public void SemSessaoVaiParaOLogin()
        {
            Assert.Equal("/Login", new Navegador().Abrir("/Home").Url.AbsolutePath);

            var navegador = site.Entrar();
            navegador.Cookies.GetCookies(new Uri(SiteFixture.Endereco))["ASP.NET_SessionId"].Expired = true;
            var pagina = navegador.Abrir("/Dispositivo");
            Assert.Equal("/SessaoExpirada", pagina.Url.AbsolutePath);
            Assert.Equal("", pagina.Valor("txtLogin"));
        }

        [Fact]
        public void MenuTemSoAsPaginasDoUsuarioABuscaFiltraEOPainelEscondidoContinuaEscondido()
        {
            site.CriarUsuario("restrito", "senha1", 1, "/Caixa", "/TipoAgente", "/Titulo");
            var navegador = site.Entrar("restrito", "senha1");
            var pagina = navegador.Abrir("/Home");
            Assert.Equal(new[] { "/TipoAgente", "/Caixa", "/Titulo" }, Menu(pagina));
            Assert.Equal(new[] { "/Titulo" }, Menu(navegador.Postback(pagina, "btnBuscar", null, ("txtBusca", "TITULO"))));
            Assert.Contains("Acesso Negado a essa Página!", navegador.Abrir("/Dispositivo").Alertas);

            Assert.True(PainelVisivel(pagina));
            navegador.Json("/Default.aspx/NavigationPanelVisible", "{\"visible\":false}");
            Assert.False(PainelVisivel(navegador.Abrir("/AlterarSenha")));
        }
    }
}
