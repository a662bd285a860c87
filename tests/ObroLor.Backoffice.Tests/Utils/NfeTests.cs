/*
 * Checks that the NF-e classes serialize into the element names and shapes of the NF-e layout.
 * Transport output is compared as an exact string. Product output is parsed and probed with XPath,
 * which makes the check independent of element order and of fields the test does not set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Utils.Classes.Nfe;
using Xunit;

namespace ObroLor.Backoffice.Tests.Utils
{
    public class NfeTests
    {
        /// <summary>
        /// Leaves out the XML declaration and the xsi/xsd namespace attributes, so the output can
        /// be compared directly with plain markup.
        /// </summary>
        private static string Serializar<T>(T objeto)
        {
            var texto = new StringWriter();
            using (var xml = XmlWriter.Create(texto, new XmlWriterSettings { OmitXmlDeclaration = true }))
                new XmlSerializer(typeof(T)).Serialize(xml, objeto, new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty }));
            return texto.ToString();
        }

        [Fact]
        public void SerializaTransporteEProdutoNoLeiauteDaNfe()
        {
            var transp = new Transp
            {
                modFrete = 1,
                transportadora = new Transportadora { CNPJ = "12345678000199", xNome = "Transportes ABC", UF = "SP" },
                volumes = new List<Volume> { new Volume { qVol = 2, esp = "CAIXA", pesoL = 1.5m, pesoB = 2.25m }, new Volume { qVol = 1 } }
            };
            // The carrier appears as transporta and each volume as a repeated vol element with no
            // wrapper. The second volume omits the null esp but still writes pesoL and pesoB as 0,
            // so decimals are always written.
            Assert.Equal("<transp><modFrete>1</modFrete><transporta><CNPJ>12345678000199</CNPJ><xNome>Transportes ABC</xNome><UF>SP</UF></transporta>" +
                "<vol><qVol>2</qVol><esp>CAIXA</esp><pesoL>1.5</pesoL><pesoB>2.25</pesoB></vol><vol><qVol>1</qVol><pesoL>0</pesoL><pesoB>0</pesoB></vol></transp>",
                Serializar(transp));

            var produto = new Produto
            {
                cProd = "P1", CEST = "0123456", CFOP = 5102, qCom = 3, vProd = 30.9m,
                Lotes = new List<Rastro> { new Rastro { nLote = "L1", qLote = 1, dFab = new DateTime(2024, 1, 10), dVal = new DateTime(2025, 1, 10) }, new Rastro { nLote = "L2" } }
            };
            // The unset EXTIPI produces no element. Batch dates are written as yyyy-MM-dd, and the
            // two lots become two sibling rastro elements.
            var doc = new XmlDocument();
            doc.LoadXml(Serializar(produto));
            Assert.Equal("prod", doc.DocumentElement.Name);
            Assert.Equal("0123456", doc.SelectSingleNode("/prod/CEST").InnerText);
            Assert.Null(doc.SelectSingleNode("/prod/EXTIPI"));
            Assert.Equal("5102", doc.SelectSingleNode("/prod/CFOP").InnerText);
            Assert.Equal("30.9", doc.SelectSingleNode("/prod/vProd").InnerText);
            Assert.Equal(2, doc.SelectNodes("/prod/rastro").Count);
            Assert.Equal("2024-01-10", doc.SelectSingleNode("/prod/rastro/dFab").InnerText);
        }
    }
}
