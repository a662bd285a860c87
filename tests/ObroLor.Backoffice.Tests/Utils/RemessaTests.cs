/*
 * Builds CNAB 400 remittance lines for Bradesco (header, transaction, trailer) and Itaú
 * (transaction) and checks fixed-width slices of the 400-character result. The lines show that
 * text is upper-cased without accents, numbers are zero-padded, money is written in cents and
 * dates as ddMMyy. Each line ends with its sequence number. One test shows that a Bradesco
 * transaction without a payer address is refused.
 */
using System;
using Utils.Classes.Cobranca;
using Utils.Classes.Cobranca.Bradesco;
using Utils.Classes.Cobranca.Itau;
using Xunit;

namespace ObroLor.Backoffice.Tests.Utils
{
    public class RemessaTests
    {
        private const EnumCobranca.CNAB Cnab400 = EnumCobranca.CNAB.CNAB_400;

        [Fact]
        public void BradescoMontaHeaderTransacaoETrailer()
        {
            var header = new Remessa_Header_Bradesco();
            header.LoadStruct(Cnab400, 7, 7, "x", "x", "x", "4321", "Distribuidora São João", "237", "Bradesco",
                new DateTime(2024, 3, 15), "x", 5, 1);
            string h = header.linha;
            Assert.Equal(400, h.Length);
            // "Distribuidora São João" becomes "DISTRIBUIDORA SAO JOAO", the company code 4321 is
            // zero-padded to 20 digits, and 15/03/2024 becomes 150324.
            Assert.Equal("01REMESSA01COBRANCA       00000000000000004321DISTRIBUIDORA SAO JOAO        237BRADESCO       150324", h.Substring(0, 100));
            // The 5 passed to the header appears here as seven digits after MX.
            Assert.Equal("MX0000005", h.Substring(108, 9));
            // The last six columns carry the line's sequence number, 1 for the header.
            Assert.Equal("000001", h.Substring(394));

            var transacao = new Remessa_Transacao_Bradesco();
            transacao.LoadStruct(Cnab400, 0, "00090123400123456", "Título 1", "0", true, 2.5m, "12345678901", "P", 0, 2, false,
                "DOC1", new DateTime(2024, 4, 15), 1234.56m, "1", new DateTime(2024, 3, 15), "0", "0", 0.1m, 0, 0, 0,
                "1", "123.456.789-09", "José da Conceição", "Rua das Flores, 10", "", "01001-000", "000", "", 2);
            string t = transacao.linha;
            Assert.Equal(400, t.Length);
            Assert.Equal("1", t.Substring(0, 1));
            Assert.Equal("TITULO 1", t.Substring(37, 25).TrimEnd());
            Assert.Equal("20250", t.Substring(65, 5));
            Assert.Equal("12345678901P", t.Substring(70, 12));
            // Occurrence 01, document DOC1 padded to 10, due date 150424, and 1234.56 written as
            // 123456 cents in 13 digits.
            Assert.Equal("01DOC1      1504240000000123456", t.Substring(108, 31));
            // 0.1, the only nonzero amount among those arguments, becomes 10 in 13 digits.
            Assert.Equal("0000000000010", t.Substring(160, 13));
            // Inscription type 01, the CPF reduced to digits and padded to 14, then the name
            // upper-cased without accents.
            Assert.Equal("0100012345678909JOSE DA CONCEICAO", t.Substring(218, 33));
            Assert.Equal("RUA DAS FLORES, 10", t.Substring(274, 40).TrimEnd());
            // The CEP is written without its hyphen.
            Assert.Equal("01001000", t.Substring(326, 8));
            Assert.Equal("000002", t.Substring(394));

            var trailer = new Remessa_Trailler_Bradesco();
            trailer.LoadStruct(Cnab400, 0, 3);
            // The trailer holds only the record type 9, blanks and the sequence 3 passed in.
            Assert.Equal("9" + new string(' ', 393) + "000003", trailer.linha);
        }

        [Fact]
        public void BradescoRecusaSacadoSemEndereco()
        {
            var transacao = new Remessa_Transacao_Bradesco();
            // The payer's street and the next text argument are both empty.
            var erro = Assert.Throws<Exception>(() => transacao.LoadStruct(Cnab400, 0, "", "", "0", false, 0, "1", "0", 0, 2, false,
                "D", DateTime.Today, 1, "1", DateTime.Today, "0", "0", 0, 0, 0, 0, "1", "1", "Ana", "", "", "01001-000", "000", "", 2));
            // The message names the payer in brackets, with a space before the name.
            Assert.Contains("[ Ana] não possui nenhum endereço", erro.Message);
        }

        [Fact]
        public void ItauMontaTransacao()
        {
            var transacao = new Remessa_Transacao_Itau();
            transacao.LoadStruct(Cnab400, 0, 2, "12.345.678/0001-99", "123", "4567", "8", 0, "TIT1", "1234", 0, "109", "I", 1,
                "DOC1", new DateTime(2024, 4, 15), 150.75m, "341", 0, "01", "N", new DateTime(2024, 3, 15), "0", "0", 0, DateTime.Today,
                0, 0, 0, 1, "123.456.789-09", "João da Silva", "Avenida Paulista, 1000", "Bela Vista", "01310-100", "São Paulo", "sp",
                "Avalista Ltda", new DateTime(2024, 4, 20), 5, 2);
            string t = transacao.linha;
            Assert.Equal(400, t.Length);
            // Record type 1, inscription type 02, CNPJ digits, agency 123 padded to 0123, 00,
            // account 4567 padded to 04567, and DV 8.
            Assert.Equal("10212345678000199012300045678", t.Substring(0, 29));
            Assert.Equal("TIT1", t.Substring(37, 25).TrimEnd());
            // The 1234 argument right-aligned in eight digits.
            Assert.Equal("00001234", t.Substring(62, 8));
            Assert.Equal("109", t.Substring(83, 3));
            // I, occurrence 01, DOC1 padded to 10, due date 150424, 150.75 as 15075 cents in 13
            // digits, bank 341, then five zeros.
            Assert.Equal("I01DOC1      150424000000001507534100000", t.Substring(107, 40));
            Assert.Equal("01N150324", t.Substring(147, 9));
            Assert.Equal("0100012345678909JOAO DA SILVA", t.Substring(218, 29));
            Assert.Equal("AVENIDA PAULISTA, 1000", t.Substring(274, 40).TrimEnd());
            // District padded to 12, CEP digits, city padded to 15, the state "sp" upper-cased,
            // then the guarantor's name.
            Assert.Equal("BELA VISTA  01310100SAO PAULO      SPAVALISTA LTDA", t.Substring(314, 50));
            // 20/04/2024 as 200424, the 5 passed in as 05, a blank, and sequence 2.
            Assert.Equal("20042405 000002", t.Substring(385));

            // Com desconto, a data limite vai para o arquivo; o número do documento fica em 10 colunas.
            transacao.LoadStruct(Cnab400, 0, 2, "12.345.678/0001-99", "123", "4567", "8", 0, "TIT1", "1234", 0, "109", "I", 1,
                "DOCUMENTO-12345", new DateTime(2024, 4, 15), 150.75m, "341", 0, "01", "N", new DateTime(2024, 3, 15), "0", "0", 0, new DateTime(2024, 4, 10),
                5m, 0, 0, 1, "123.456.789-09", "João da Silva", "Avenida Paulista, 1000", "Bela Vista", "01310-100", "São Paulo", "sp",
                "Avalista Ltda", new DateTime(2024, 4, 20), 5, 2);
            t = transacao.linha;
            Assert.Equal(400, t.Length);
            // "DOCUMENTO-12345" is cut to its first 10 characters, so the due date follows right
            // after.
            Assert.Equal("DOCUMENTO-150424", t.Substring(110, 16));
            // Discount deadline 10/04/2024 as 100424, then the 5.00 discount as 500 cents in 13
            // digits.
            Assert.Equal("1004240000000000500", t.Substring(173, 19));
        }
    }
}
