/*
 * Parses CNAB 400 return lines from BB, Bradesco and Itaú into header and transaction fields. The
 * lines are built in memory with values at fixed columns. The tests check how occurrence codes map
 * to RETORNO_OCORRENCIA, how cents become decimals, and when the credit date is null. Itaú adds
 * the collection fee to the amount paid. A final test shows the header checks that refuse a wrong
 * sequence, literal or CNAB type.
 */
using System;
using Utils.Classes.Cobranca;
using Utils.Classes.Cobranca.BB;
using Utils.Classes.Cobranca.Bradesco;
using Utils.Classes.Cobranca.Itau;
using Xunit;
using static Utils.Classes.Cobranca.EnumCobranca;

namespace ObroLor.Backoffice.Tests.Utils
{
    public class RetornoTests
    {
        private const CNAB Cnab400 = CNAB.CNAB_400;

        /// <summary>
        /// Linha de 400 colunas em branco com cada valor na posição (base 0) dada.
        /// </summary>
        private static string Linha(params object[] posicaoValor)
        {
            // Arguments come in pairs of column and text. An odd count fails on the missing text,
            // and text that runs past column 400 throws.
            var linha = new string(' ', 400).ToCharArray();
            for (int i = 0; i < posicaoValor.Length; i += 2)
                ((string)posicaoValor[i + 1]).CopyTo(0, linha, (int)posicaoValor[i], ((string)posicaoValor[i + 1]).Length);
            return new string(linha);
        }

        [Fact]
        public void LeRetornoBB()
        {
            var header = new Retorno_Header_BB();
            header.LoadStruct(Cnab400, Linha(0, "02RETORNO", 394, "000001"));
            Assert.Equal("RETORNO", header._literal);

            var t = new Retorno_Transacao_BB();
            // BB occurrence 05 on 15/03/2024. Amounts are in cents: 10050 → 100.50, 150 → 1.50, 1
            // → 0.01. Zeros at column 175 leave no credit date.
            t.LoadStruct(Cnab400, Linha(38, "DOC1", 70, "0001234567", 91, "017", 108, "05150324", 152, "0000000010050",
                175, "000000", 240, "0000000000150", 253, "0000000009900", 266, "0000000000001", 394, "000002"));
            Assert.Equal(2, t._seq);
            Assert.Equal("0001234567", t._nossoNumero);
            Assert.Equal("DOC1", t._numeroDocumento);
            Assert.Equal("017", t._codCarteira);
            Assert.Equal(RETORNO_OCORRENCIA.LIQUIDACAO_TITULO_NAO_REGISTRADO, t._idOcorrencia);
            Assert.Equal(new DateTime(2024, 3, 15), t._dataOcorrencia);
            Assert.Equal(new[] { 100.50m, 99.00m, 0.01m, 1.50m }, new[] { t._valorTitulo, t._valorPago, t._valorJuros, t._valorDesconto });
            Assert.Null(t._dataCredito);
        }

        [Fact]
        public void LeRetornoBradesco()
        {
            var header = new Retorno_Header_Bradesco();
            // The 20-digit company code parses to 4321, and the credit date comes from column 379.
            header.LoadStruct(Cnab400, Linha(0, "02RETORNO", 26, "00000000000000004321", 379, "180324", 394, "000001"));
            Assert.Equal(4321, header._codEmpresa);
            Assert.Equal(new DateTime(2024, 3, 18), header._dataCredito);

            var t = new Retorno_Transacao_Bradesco();
            t.LoadStruct(Cnab400, Linha(108, "17150324", 116, "DOC1", 134, "12345678901", 152, "0000000010050",
                240, "0", 253, "0000000010050", 266, "0", 295, "180324", 394, "000002"));
            Assert.Equal("12345678901", t._nossoNumero);
            Assert.Equal("DOC1", t._numeroDocumento);
            Assert.Equal(RETORNO_OCORRENCIA.LIQUIDACAO_TITULO_NAO_REGISTRADO, t._idOcorrencia);
            Assert.Equal(100.50m, t._valorPago);
            Assert.Equal(new DateTime(2024, 3, 18), t._dataCredito);

            // The unknown code 99 falls back to OUTRAS, and blank columns at 295 give a null
            // credit date.
            t.LoadStruct(Cnab400, Linha(108, "99150324", 152, "0", 253, "0", 266, "0", 240, "0", 394, "000003"));
            Assert.Equal(RETORNO_OCORRENCIA.OUTRAS, t._idOcorrencia);
            Assert.Null(t._dataCredito);
        }

        [Fact]
        public void LeRetornoItauSomandoATarifaAoValorPago()
        {
            var header = new Retorno_Header_Itau();
            header.LoadStruct(Cnab400, Linha(0, "02RETORNO", 113, "180324", 394, "000001"));
            Assert.Equal(new DateTime(2024, 3, 18), header._dataCredito);

            var t = new Retorno_Transacao_Itau();
            t.LoadStruct(Cnab400, Linha(62, "00001234", 82, "109", 108, "06150324", 152, "0000000010050", 175, "0000000000250",
                240, "0", 253, "0000000009800", 266, "0", 295, "180324", 394, "000002"));
            Assert.Equal("00001234", t._nossoNumero);
            Assert.Equal("109", t._codCarteira);
            Assert.Equal(RETORNO_OCORRENCIA.LIQUIDAÇÃO_NORMAL, t._idOcorrencia);
            Assert.Equal(2.50m, t._valorTarifaCobranca);
            Assert.Equal(100.50m, t._valorPago);
            Assert.Equal(new DateTime(2024, 3, 18), t._dataCredito);

            // 000000: não houve crédito (entrada confirmada, por exemplo).
            t.LoadStruct(Cnab400, Linha(108, "02150324", 152, "0000000010050", 175, "0", 240, "0", 253, "0", 266, "0", 295, "000000", 394, "000003"));
            Assert.Null(t._dataCredito);
        }

        [Fact]
        public void RecusaHeaderForaDoPadrao()
        {
            var header = new Retorno_Header_Bradesco();
            // A header whose sequence is not 000001 is refused, and the message quotes the
            // expected value.
            Assert.Contains("[000001]", Assert.Throws<Exception>(() => header.LoadStruct(Cnab400, Linha(0, "02RETORNO", 394, "000002"))).Message);
            Assert.Contains("Literal", Assert.Throws<Exception>(() => header.LoadStruct(Cnab400, Linha(0, "01REMESSA", 394, "000001"))).Message);
            Assert.Contains("CNAB_240", Assert.Throws<Exception>(() => header.LoadStruct(CNAB.CNAB_240, Linha(394, "000001"))).Message);
        }
    }
}
