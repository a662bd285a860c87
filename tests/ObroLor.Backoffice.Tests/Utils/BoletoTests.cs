/*
 * Builds a Bradesco payment slip from fixed data and checks the barcode and the five fields of the
 * typed line, with the check digits worked out in the comments. A second test shows that a bank
 * code with no free-field layout makes the constructor throw.
 */
using System;
using Utils.Classes.Cobranca;
using Xunit;

namespace ObroLor.Backoffice.Tests.Utils
{
    public class BoletoTests
    {
        /// <summary>
        /// Every argument is fixed except the bank code, which defaults to 237. Due date
        /// 03/07/2000, value 100, agency 1234, account 1234567.
        /// </summary>
        private static Boleto Bradesco(string codigoBanco = "237") =>
            new Boleto(codigoBanco, "Bradesco", "Cedente", "12345678000199", "Pagável em qualquer banco", new DateTime(2000, 6, 1),
                "DOC1", "DM", new DateTime(2000, 6, 1), 9, new DateTime(2000, 7, 3), "1234", "5", "1234567", "8", "", "12345678901",
                "P", 100m, 0, 0, 0, 0, 0, "", "", "", "", "", "Sacado", "12345678909", "Rua A", "01001000", "");

        [Fact]
        public void MontaCodigoDeBarrasELinhaDigitavel()
        {
            // Fator: 03/07/2000 - 07/10/1997 = 1000 dias. Campo livre Bradesco: agência 1234,
            // carteira 09, nosso número 12345678901, conta 1234567, 0.
            // DV (módulo 11, pesos 2..9) de 2379 1000 0000010000 1234091234567890112345670 = 1.
            var boleto = Bradesco();

            // Bank 237, currency 9, DV 1, factor 1000, value 0000010000 in cents, then the
            // 25-digit free field.
            Assert.Equal("23791100000000100001234091234567890112345670", boleto.codigoBarras);
            Assert.Equal("2", boleto.digitoBanco);
            // Campos 1 a 3 com os DVs de módulo 10 (pesos 2,1): 5, 8 e 7.
            Assert.Equal("23791.23405 ", boleto.linhaDigitavelCampo1);
            Assert.Equal("91234.567898 ", boleto.linhaDigitavelCampo2);
            Assert.Equal("01123.456707 ", boleto.linhaDigitavelCampo3);
            Assert.Equal("1", boleto.linhaDigitavelCampo4);
            Assert.Equal("10000000010000", boleto.linhaDigitavelCampo5);
        }

        [Fact]
        public void BancoSemCampoLivreRecusaOBoleto()
        {
            // The constructor throws a plain Exception that names the bank code it cannot handle.
            var erro = Assert.Throws<Exception>(() => Bradesco("001"));
            Assert.Contains("banco com código 001", erro.Message);
        }
    }
}
