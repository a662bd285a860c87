/*
 * Command-line demo that picks an action from its first argument: print a boleto's barcode and
 * typable line, write a three-line Bradesco CNAB 400 remittance, list the titles of a CNAB 400
 * return file, serialize an NF-e product, look up a CEP, or make and confirm a partner top-up.
 * Main sets the pt-BR culture first, so every parsed argument and printed value uses day-first
 * dates and comma decimals. Any uncaught exception prints its message and the exit code is 1;
 * success returns 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using ObroLor.Backoffice.Integration.RecargaParceiro;
using ObroLor.Backoffice.Integration.RecargaParceiro.Exceptions;
using ObroLor.Backoffice.Integration.RecargaParceiro.Models;
using Utils.Classes.Cobranca;
using Utils.Classes.Cobranca.BB;
using Utils.Classes.Cobranca.Bradesco;
using Utils.Classes.Cobranca.Itau;
using Utils.Classes.Correios;
using Utils.Classes.Nfe;
using static Utils.Classes.Cobranca.EnumCobranca;

namespace ObroLor.Backoffice.Exemplo
{
    /// <summary>
    /// Exemplo de uso das bibliotecas Utils.Classes (boleto, remessa e retorno CNAB 400, NF-e, CEP) e
    /// ObroLor.Backoffice.Integration (recarga do parceiro). Datas dd/MM/aaaa e valores com vírgula (pt-BR).
    /// Os dados do cedente (agência, conta, carteira) são fixos no exemplo.
    /// </summary>
    class Program
    {
        /// <summary>
        /// This is the layout passed to every LoadStruct call, so all records here are in the
        /// 400-position format.
        /// </summary>
        const CNAB Cnab400 = CNAB.CNAB_400;

        static int Main(string[] args)
        {
            // This is set before any parsing, so "1.234,56" parses as 1234.56 and dates are read
            // day first.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            try
            {
                // With no arguments FirstOrDefault gives null and the usage message is printed. A
                // missing later argument throws and is caught below.
                switch (args.FirstOrDefault())
                {
                    case "boleto": Boleto(args[1], DateTime.Parse(args[2]), decimal.Parse(args[3]), args[4]); break;
                    case "remessa": Remessa(args[1], args[2], DateTime.Parse(args[3]), decimal.Parse(args[4]), args[5], args[6], args[7], args[8]); break;
                    case "retorno": Retorno(args[1], args[2]); break;
                    case "nfe": Nfe(args[1], args[2], args[3], int.Parse(args[4]), decimal.Parse(args[5]), decimal.Parse(args[6])); break;
                    case "cep": Cep(args[1]); break;
                    case "recarga": Recarga(args[1], decimal.Parse(args[2])); break;
                    default:
                        Console.WriteLine("Uso: Exemplo.exe boleto|remessa|retorno|nfe|cep|recarga <argumentos> (veja o README)");
                        return 1;
                }
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 1;
            }
        }

        static void Boleto(string banco, DateTime vencimento, decimal valor, string nossoNumero)
        {
            var boleto = new Boleto(banco, "", "Cedente Exemplo", "12345678000199", "Pagável em qualquer banco", DateTime.Today, "DOC1", "DM",
                DateTime.Today, 9, vencimento, "1234", "5", "12345", "6", "12345", nossoNumero, "7", valor, 0, 0, 0, 0, 0, "", "", "", "", "",
                "Sacado", "12345678909", "Rua A", "01001000", "");
            Console.WriteLine("Código de barras: " + boleto.codigoBarras);
            // The typable line is the first four fields joined without separators, then the fifth
            // after a space.
            Console.WriteLine("Linha digitável: " + boleto.linhaDigitavelCampo1 + boleto.linhaDigitavelCampo2 + boleto.linhaDigitavelCampo3 +
                boleto.linhaDigitavelCampo4 + " " + boleto.linhaDigitavelCampo5);
        }

        static void Remessa(string arquivo, string nossoNumero, DateTime vencimento, decimal valor, string sacado, string cpf, string endereco, string cep)
        {
            var header = new Remessa_Header_Bradesco();
            header.LoadStruct(Cnab400, 0, 1, "", "", "", "4321", "Cedente Exemplo", "237", "Bradesco", DateTime.Today, "", 1, 1);
            var transacao = new Remessa_Transacao_Bradesco();
            // The sacado's CEP is passed whole and also as its last three characters, so
            // "01001000" gives "000". A CEP shorter than three characters makes Substring throw.
            transacao.LoadStruct(Cnab400, 1, "00090123400012345", "", "0", false, 0, nossoNumero, "0", 0, 2, false, "DOC1", vencimento, valor, "1",
                DateTime.Today, "0", "0", 0, 0, 0, 0, "1", cpf, sacado, endereco, "", cep, cep.Substring(cep.Length - 3), "", 2);
            var trailer = new Remessa_Trailler_Bradesco();
            trailer.LoadStruct(Cnab400, 9, 3);
            File.WriteAllLines(arquivo, new[] { header.linha, transacao.linha, trailer.linha });
            Console.WriteLine("Remessa Bradesco gravada em " + arquivo);
        }

        static void Retorno(string banco, string arquivo)
        {
            var linhas = File.ReadAllLines(arquivo);
            // The first line is the header. Of the rest, only lines starting with "1" are read as
            // titles, so other record types are skipped.
            var titulos = linhas.Skip(1).Where(l => l.StartsWith("1"));
            // The code is parsed as an integer before the cast, so "001" and "1" give the same
            // value. A value with no case prints a message and reads no titles.
            switch ((BANCO)int.Parse(banco))
            {
                case BANCO.BANCO_DO_BRASIL:
                    new Retorno_Header_BB().LoadStruct(Cnab400, linhas[0]);
                    foreach (var linha in titulos)
                    {
                        var t = new Retorno_Transacao_BB();
                        t.LoadStruct(Cnab400, linha);
                        Titulo(t._nossoNumero, t._idOcorrencia, t._dataOcorrencia, t._valorTitulo, t._valorPago);
                    }
                    break;
                case BANCO.BRADESCO:
                    new Retorno_Header_Bradesco().LoadStruct(Cnab400, linhas[0]);
                    foreach (var linha in titulos)
                    {
                        var t = new Retorno_Transacao_Bradesco();
                        t.LoadStruct(Cnab400, linha);
                        Titulo(t._nossoNumero, t._idOcorrencia, t._dataOcorrencia, t._valorTitulo, t._valorPago);
                    }
                    break;
                case BANCO.ITAU:
                    new Retorno_Header_Itau().LoadStruct(Cnab400, linhas[0]);
                    foreach (var linha in titulos)
                    {
                        var t = new Retorno_Transacao_Itau();
                        t.LoadStruct(Cnab400, linha);
                        Titulo(t._nossoNumero, t._idOcorrencia, t._dataOcorrencia, t._valorTitulo, t._valorPago);
                    }
                    break;
                default:
                    Console.WriteLine("Sem leiaute de retorno para o banco " + banco + " (001, 237 ou 341).");
                    break;
            }
        }

        /// <summary>
        /// Amounts print with two decimals in pt-BR, so 1234.5 shows as "1.234,50".
        /// </summary>
        static void Titulo(string nossoNumero, RETORNO_OCORRENCIA ocorrencia, DateTime data, decimal valorTitulo, decimal valorPago) =>
            Console.WriteLine($"Nosso número {nossoNumero}: {ocorrencia} em {data:dd/MM/yyyy}, valor {valorTitulo:N2}, pago {valorPago:N2}");

        static void Nfe(string codigo, string descricao, string ncm, int cfop, decimal quantidade, decimal valorUnitario)
        {
            // vProd is computed here: a quantity of 3 at 2,50 gives 7,50.
            var produto = new Produto { cProd = codigo, xProd = descricao, NCM = ncm, CFOP = cfop, qCom = quantidade, vUnCom = valorUnitario, vProd = quantidade * valorUnitario };
            // The product is written to the console indented and without an XML declaration. The
            // empty namespace mapping keeps the xsi and xsd declarations off the root element.
            using (var xml = XmlWriter.Create(Console.Out, new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true }))
                new XmlSerializer(typeof(Produto)).Serialize(xml, produto, new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty }));
            Console.WriteLine();
        }

        static void Cep(string cep)
        {
            var endereco = BuscaCep.BuscarEnderecoViaCEP(cep);
            Console.WriteLine(endereco == null ? "Nenhum endereço encontrado para o CEP " + cep
                : $"{endereco.Logradouro}, {endereco.Bairro}, {endereco.Localidade}/{endereco.UF}, CEP {endereco.Cep}");
        }

        static void Recarga(string cartao, decimal valor)
        {
            // Na web o id é o da venda; aqui, a hora, para que cada execução tenha o seu UUID no parceiro.
            var recarga = new RecargaRequest
            {
                TransacaoId = decimal.Parse(DateTime.Now.ToString("yyyyMMddHHmmss")),
                Dinheiro = true,
                Cartoes = new List<RecargaCartaoRequest> { new RecargaCartaoRequest { NumeroCT = cartao, Valor = valor } }
            };
            var api = new RecargaParceiroAPI();
            try
            {
                // The confirmation runs only if RealizarRecarga returns without throwing. A
                // RecargaParceiroException from either call prints the partner's code, while any
                // other exception goes up to Main and exits with 1.
                api.RealizarRecarga(recarga);
                api.ConfirmarRecarga(recarga);
                Console.WriteLine($"Recarga de {valor:N2} no cartão {cartao} realizada e confirmada (transação {recarga.TransacaoId}).");
            }
            catch (RecargaParceiroException ex)
            {
                Console.WriteLine($"Recusada pelo parceiro (código {ex.Code}): {ex.Message}");
            }
        }
    }
}
