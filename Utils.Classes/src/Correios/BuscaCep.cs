/*
 * Looks up a Brazilian postal code on the public ViaCEP web service and maps the JSON reply to an
 * Endereco. It returns null when the reply carries no postal code.
 */
using Newtonsoft.Json;
using System.Net;
using System.Text;

namespace Utils.Classes.Correios
{
    public static class BuscaCep
    {
        static string EnderecoURL = @"http://viacep.com.br/ws/{0}/json/";

        public static Endereco BuscarEnderecoViaCEP(string cep)
        {
            // The cep is inserted into the URL exactly as given, with no formatting or validation.
            string link = string.Format(EnderecoURL, cep);

            string json;
            using (var cliente = new WebClient { Encoding = Encoding.UTF8 }) json = cliente.DownloadString(link);

            var endereco = JsonConvert.DeserializeObject<Endereco>(json);

            // Json.NET matches names case-insensitively, so "cep" fills Cep; a reply without that
            // field leaves Cep null.
            if (endereco.Cep == null)
            {
                return null;
            }

            return endereco;
        }
    }
    public class Endereco
    {
        public string Cep { get; set; }
        public string Logradouro { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string Localidade { get; set; }
        public string UF { get; set; }
        public string Unidade { get; set; }
        public string Ibge { get; set; }
        public string Gia { get; set; }
    }
}
