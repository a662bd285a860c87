using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace ObroLor.Backoffice.Tests.Web
{
    /// <summary>
    /// Faz o que o navegador faria: GET seguindo redirecionamentos, postbacks com os campos do
    /// formulário e os cookies do site. Campos e alvos são dados pelo ID do controle.
    /// </summary>
    public class Navegador
    {
        public CookieContainer Cookies { get; } = new CookieContainer();
        readonly HttpClient cliente;

        public Navegador()
        {
            cliente = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false, UseProxy = false });
        }

        public Pagina Abrir(string caminho) => Enviar(new HttpRequestMessage(HttpMethod.Get, new Uri(new Uri(SiteFixture.Endereco), caminho)));

        /// <summary>
        /// Posta o formulário da página com os valores dados. Um alvo que é botão de envio vai como campo;
        /// os outros, como __EVENTTARGET com o argumento. Valor null tira o campo (caixa desmarcada); numa
        /// lista (select), o valor é o texto da opção.
        /// </summary>
        public Pagina Postback(Pagina pagina, string alvo, string argumento, params (string Id, string Valor)[] campos)
        {
            var dados = pagina.Campos();
            foreach (var campo in campos)
                if (campo.Valor == null) dados.Remove(pagina.Nome(campo.Id));
                else dados[pagina.Nome(campo.Id)] = pagina.Opcao(pagina.Nome(campo.Id), campo.Valor);
            var nome = pagina.Nome(alvo);
            var botao = Regex.Matches(pagina.Html, "<input[^>]*>").Cast<Match>().Select(m => m.Value)
                .FirstOrDefault(m => Pagina.Atributo(m, "type") == "submit" && Pagina.Atributo(m, "name") == nome);
            if (botao != null) dados[nome] = Pagina.Atributo(botao, "value") ?? "";
            else
            {
                dados["__EVENTTARGET"] = nome;
                dados["__EVENTARGUMENT"] = argumento ?? "";
            }
            var acao = HttpUtility.HtmlDecode(Regex.Match(pagina.Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
            return Enviar(new HttpRequestMessage(HttpMethod.Post, new Uri(pagina.Url, acao)) { Content = new FormUrlEncodedContent(dados) });
        }

        /// <summary>Clica no item de nome dado do menu (ASPxMenu) de ID dado.</summary>
        public Pagina Clicar(Pagina pagina, string idMenu, string nomeItem, params (string Id, string Valor)[] campos)
        {
            var item = Regex.Match(pagina.Html, "__doPostBack\\('([^']*\\$" + Regex.Escape(idMenu) + ")','(\\d+)'\\)\" data-name=\"" + Regex.Escape(nomeItem) + "\"");
            if (!item.Success) throw new InvalidOperationException("Item " + nomeItem + " do menu " + idMenu + " não está em " + pagina.Url);
            return Postback(pagina, item.Groups[1].Value, item.Groups[2].Value, campos);
        }

        /// <summary>Chama um método da página (WebMethod) com o corpo JSON dado; devolve a resposta.</summary>
        public string Json(string caminho, string corpo) => cliente.PostAsync(new Uri(new Uri(SiteFixture.Endereco), caminho),
            new StringContent(corpo, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;

        Pagina Enviar(HttpRequestMessage pedido)
        {
            while (true)
            {
                var resposta = cliente.SendAsync(pedido).Result;
                var html = resposta.Content.ReadAsStringAsync().Result;
                if ((int)resposta.StatusCode / 100 != 3)
                {
                    if (!resposta.IsSuccessStatusCode)
                        throw new HttpRequestException((int)resposta.StatusCode + " em " + pedido.RequestUri + ": "
                            + HttpUtility.HtmlDecode(Regex.Match(html, "exceptionMessage\">([^<]*)|<title>([^<]*)").Value.Split('>')[1]).Trim());
                    return new Pagina(pedido.RequestUri, html);
                }
                pedido = new HttpRequestMessage(HttpMethod.Get, new Uri(pedido.RequestUri, resposta.Headers.Location));
            }
        }
    }

    /// <summary>Uma página recebida: endereço final, HTML, alertas e valores dos campos.</summary>
    public class Pagina
    {
        public Uri Url { get; }
        public string Html { get; }

        public Pagina(Uri url, string html)
        {
            Url = url;
            Html = html;
        }

        /// <summary>Textos dos alert('...') que a página registrou.</summary>
        public List<string> Alertas => Regex.Matches(Html, @"alert\('((?:[^'\\]|\\.)*)'\)").Cast<Match>()
            .Select(m => Regex.Unescape(m.Groups[1].Value)).ToList();

        /// <summary>Valor atual do campo (texto; numa lista, o texto da opção escolhida), ou null se não está na página.</summary>
        public string Valor(string id)
        {
            var nome = Regex.Escape(Nome(id));
            var entrada = Regex.Match(Html, "<input[^>]*name=\"" + nome + "\"[^>]*>");
            if (entrada.Success) return Atributo(entrada.Value, "value") ?? "";
            var texto = Regex.Match(Html, "<textarea[^>]*name=\"" + nome + "\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline);
            if (texto.Success) return HttpUtility.HtmlDecode(texto.Groups[1].Value);
            var lista = Regex.Match(Html, "<select[^>]*name=\"" + nome + "\"[^>]*>(?:(?!</select>).)*?<option[^>]*selected[^>]*>([^<]*)<", RegexOptions.Singleline);
            return lista.Success ? HttpUtility.HtmlDecode(lista.Groups[1].Value) : null;
        }

        /// <summary>Nome postado do controle de ID dado (o UniqueID que termina em $id), ou o próprio id.</summary>
        internal string Nome(string id) =>
            Regex.Matches(Html, "(?:name=\"|__doPostBack\\((?:'|&#39;))([^\"'&]*)").Cast<Match>().Select(m => m.Groups[1].Value)
                .FirstOrDefault(n => n == id || n.EndsWith("$" + id)) ?? id;

        /// <summary>Valor postado da opção de texto dado, se o campo é uma lista; senão, o próprio texto.</summary>
        internal string Opcao(string nome, string texto)
        {
            var lista = Regex.Match(Html, "<select[^>]*name=\"" + Regex.Escape(nome) + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
            var opcao = Regex.Match(lista.Groups[1].Value, "<option value=\"([^\"]*)\"[^>]*>" + Regex.Escape(HttpUtility.HtmlEncode(texto)) + "</option>");
            return opcao.Success ? opcao.Groups[1].Value : texto;
        }

        /// <summary>Campos que o formulário posta: entradas (caixas só marcadas), textos e listas.</summary>
        internal Dictionary<string, string> Campos()
        {
            var campos = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input[^>]*>"))
            {
                string nome = Atributo(m.Value, "name"), tipo = Atributo(m.Value, "type");
                bool marcavel = tipo == "checkbox" || tipo == "radio";
                if (nome == null || tipo == "submit" || tipo == "button" || m.Value.Contains(" disabled") || marcavel && !m.Value.Contains(" checked")) continue;
                campos[nome] = Atributo(m.Value, "value") ?? (marcavel ? "on" : "");
            }
            foreach (Match m in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                campos[m.Groups[1].Value] = HttpUtility.HtmlDecode(m.Groups[2].Value);
            foreach (Match m in Regex.Matches(Html, "<select[^>]*name=\"([^\"]*)\"(?![^>]* disabled)[^>]*>(.*?)</select>", RegexOptions.Singleline))
                campos[m.Groups[1].Value] = Regex.Match(m.Groups[2].Value, "<option value=\"([^\"]*)\"[^>]*selected").Groups[1].Value;
            return campos;
        }

        internal static string Atributo(string marca, string nome)
        {
            var m = Regex.Match(marca, "\\s" + nome + "=\"([^\"]*)\"");
            return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
        }
    }
}
