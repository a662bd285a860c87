/*
 * Builds a Brazilian bank payment slip (boleto). The constructor copies every argument into
 * fields, then derives three things from them: the bank check digit, the 44-character barcode and
 * the five printed blocks of the typable line. The barcode is made of the bank code, currency "9",
 * a Mod11 check digit, the due-date factor, the value in cents and a 25-character free field whose
 * layout depends on the bank. The typable line reuses those same parts, and each of its first
 * three blocks gets its own Mod10 digit. All derived values are computed once, in the constructor,
 * and the property setters do not recompute them.
 */
using System;
using System.Text;
using System.Web.UI.WebControls;
using Microsoft.VisualBasic;
using static Utils.Classes.Cobranca.EnumCobranca;

namespace Utils.Classes.Cobranca
{
    public class Boleto
    {
        #region Variaveis do Boleto
        private string _nomeBanco;
        private string _codigoBanco;
        private string _digitoBanco;

        /// <summary>
        /// The five typable-line blocks; blocks 1 to 3 end with a trailing space, block 4 is one
        /// digit, block 5 is 14 digits.
        /// </summary>
        private string _linhaDigitavelCampo1;
        private string _linhaDigitavelCampo2;
        private string _linhaDigitavelCampo3;
        private string _linhaDigitavelCampo4;
        private string _linhaDigitavelCampo5;
        private string _localPagamento;

        private string _nomeCedente;
        private string _cnpjCedente;

        private DateTime _dataEmissaoDocumento;
        private string _numeroDocumento;
        private string _especieDocumento;

        private DateTime _dataProcessamentoDocumento;
        private int _carteira;
        private DateTime _dataVencimentoDocumento;

        private string _agenciaNumero; //Se a agencia tiver 123-5, entao o AgenciaNumero será 123 e o AgenciaDigito 5.
        private string _agenciaDigito;
        private string _contaCorrenteNumero;
        private string _contaCorrenteDigito;
        private string _codigoEmpresa;
        private string _nossoNumero;
        private string _nossoNumeroDigito;

        private decimal _valorDocumento;
        private decimal _valorDescontoAbatimento;
        private decimal _valorOutrasDeducoes;
        private decimal _valorMoraMulta;
        private decimal _valorOutrosAcrescimos;
        private decimal _valorCobrado;

        private string _instrucaoLinha1;
        private string _instrucaoLinha2;
        private string _instrucaoLinha3;
        private string _instrucaoLinha4;
        private string _instrucaoLinha5;

        private string _nomeSacado;
        private string _cpfcnpjSacado;
        private string _enderecoSacado;
        private string _cepSacado;

        private string _nomeAvalista;

        /// <summary>
        /// Holds the barcode built by MontarCodigoBarras; GetLinhaDigitavelCampo4 reads its check
        /// digit from here.
        /// </summary>
        private string _codigoBarras;

        #endregion


        #region Propriedades do Boleto
        public string nomeBanco { get { return _nomeBanco; } set { _nomeBanco = value; } }
        public string codigoBanco { get { return _codigoBanco; } set { _codigoBanco = value; } }
        public string digitoBanco { get { return _digitoBanco; } set { _digitoBanco = value; } }

        public string linhaDigitavelCampo1 { get { return _linhaDigitavelCampo1; } set { _linhaDigitavelCampo1 = value; } }
        public string linhaDigitavelCampo2 { get { return _linhaDigitavelCampo2; } set { _linhaDigitavelCampo2 = value; } }
        public string linhaDigitavelCampo3 { get { return _linhaDigitavelCampo3; } set { _linhaDigitavelCampo3 = value; } }
        public string linhaDigitavelCampo4 { get { return _linhaDigitavelCampo4; } set { _linhaDigitavelCampo4 = value; } }
        public string linhaDigitavelCampo5 { get { return _linhaDigitavelCampo5; } set { _linhaDigitavelCampo5 = value; } }
        public string localPagamento { get { return _localPagamento; } set { _localPagamento = value; } }

        public string nomeCedente { get { return _nomeCedente; } set { _nomeCedente = value; } }
        public string cnpjCedente { get { return _cnpjCedente; } set { _cnpjCedente = value; } }

        public DateTime dataEmissaoDocumento { get { return _dataEmissaoDocumento; } set { _dataEmissaoDocumento = value; } }
        public string numeroDocumento { get { return _numeroDocumento; } set { _numeroDocumento = value; } }
        public string especieDocumento { get { return _especieDocumento; } set { _especieDocumento = value; } }
        public string aceite { get { return _aceite; } set { _aceite = value; } }
        public string cip { get { return _cip; } set { _cip = value; } }
        public DateTime dataProcessamentoDocumento { get { return _dataProcessamentoDocumento; } set { _dataProcessamentoDocumento = value; } }
        public int carteira { get { return _carteira; } set { _carteira = value; } }
        public DateTime dataVencimentoDocumento { get { return _dataVencimentoDocumento; } set { _dataVencimentoDocumento = value; } }

        public string agenciaNumero { get { return _agenciaNumero; } set { _agenciaNumero = value; } }
        public string agenciaDigito { get { return _agenciaDigito; } set { _agenciaDigito = value; } }
        public string contaCorrenteNumero { get { return _contaCorrenteNumero; } set { _contaCorrenteNumero = value; } }
        public string contaCorrenteDigito { get { return _contaCorrenteDigito; } set { _contaCorrenteDigito = value; } }
        public string codigoEmpresa { get { return _codigoEmpresa; } set { _codigoEmpresa = value; } }
        public string nossoNumero { get { return _nossoNumero; } set { _nossoNumero = value; } }
        public string nossoNumeroDigito { get { return _nossoNumeroDigito; } set { _nossoNumeroDigito = value; } }

        public decimal valorDocumento { get { return _valorDocumento; } set { _valorDocumento = value; } }
        public decimal valorDescontoAbatimento { get { return _valorDescontoAbatimento; } set { _valorDescontoAbatimento = value; } }
        public decimal valorOutrasDeducoes { get { return _valorOutrasDeducoes; } set { _valorOutrasDeducoes = value; } }
        public decimal valorMoraMulta { get { return _valorMoraMulta; } set { _valorMoraMulta = value; } }
        public decimal valorOutrosAcrescimos { get { return _valorOutrosAcrescimos; } set { _valorOutrosAcrescimos = value; } }
        public decimal valorCobrado { get { return _valorCobrado; } set { _valorCobrado = value; } }

        public string instrucaoLinha1 { get { return _instrucaoLinha1; } set { _instrucaoLinha1 = value; } }
        public string instrucaoLinha2 { get { return _instrucaoLinha2; } set { _instrucaoLinha2 = value; } }
        public string instrucaoLinha3 { get { return _instrucaoLinha3; } set { _instrucaoLinha3 = value; } }
        public string instrucaoLinha4 { get { return _instrucaoLinha4; } set { _instrucaoLinha4 = value; } }
        public string instrucaoLinha5 { get { return _instrucaoLinha5; } set { _instrucaoLinha5 = value; } }

        public string nomeSacado { get { return _nomeSacado; } set { _nomeSacado = value; } }
        public string cpfcnpjSacado { get { return _cpfcnpjSacado; } set { _cpfcnpjSacado = value; } }
        public string enderecoSacado { get { return _enderecoSacado; } set { _enderecoSacado = value; } }
        public string cepSacado { get { return _cepSacado; } set { _cepSacado = value; } }

        public string nomeAvalista { get { return _nomeAvalista; } set { _nomeAvalista = value; } }

        public string codigoBarras { get { return _codigoBarras; } set { _codigoBarras = value; } }
        #endregion


        /// <summary>
        /// The constructor never sets these two; only the aceite and cip properties change them
        /// from these defaults.
        /// </summary>
        private string _aceite = "N";
        private string _cip = "000";

        public Boleto(string CodigoBanco, string NomeBanco, string NomeCedente, string CnpjCedente, string LocalPagamento, DateTime DataEmissaoDocumento, string NumeroDocumento, string EspecieDocumento, DateTime DataProcessamentoDocumento, int Carteira, DateTime DataVencimentoDocumento, string AgenciaNumero, string AgenciaDigito, string ContaCorrenteNumero, string ContaCorrenteDigito, string CodigoEmpresa, string NossoNumero, string NossoNumeroDigito, decimal ValorDocumento, decimal ValorDescontoAbatimento, decimal ValorOutrasDeducoes, decimal ValorMoraMulta, decimal ValorOutrosAcrescimos, decimal ValorCobrado, string InstrucaoLinha1, string InstrucaoLinha2, string InstrucaoLinha3, string InstrucaoLinha4, string InstrucaoLinha5, string NomeSacado, string CpfcnpjSacado, string EnderecoSacado, string CepSacado, string NomeAvalista)
        {
            _nomeBanco = NomeBanco;
            _codigoBanco = CodigoBanco;
            // GetBancoDigito returns an int, and GetHashCode of an int is the int itself, so the
            // digit is that number as text. Sicredi's -1 is the exception and becomes "X". For
            // example "341" gives "7", "748" gives "X", and a code not listed in GetBancoDigito
            // gives "0".
            _digitoBanco = EnumCobranca.GetBancoDigito(CodigoBanco).GetHashCode() != (int)EnumCobranca.BANCODIGITO.SICRED ? (EnumCobranca.GetBancoDigito(CodigoBanco)).GetHashCode().ToString() : "X";
            _localPagamento = LocalPagamento;
            _nomeCedente = NomeCedente;
            _cnpjCedente = CnpjCedente;
            _dataEmissaoDocumento = DataEmissaoDocumento;
            _numeroDocumento = NumeroDocumento;
            _especieDocumento = EspecieDocumento;
            _dataProcessamentoDocumento = DataProcessamentoDocumento;
            _carteira = Carteira;
            _dataVencimentoDocumento = DataVencimentoDocumento;
            _agenciaNumero = AgenciaNumero;
            _agenciaDigito = AgenciaDigito;
            _contaCorrenteNumero = ContaCorrenteNumero;
            _contaCorrenteDigito = ContaCorrenteDigito;
            _codigoEmpresa = CodigoEmpresa;
            _nossoNumero = NossoNumero;
            _nossoNumeroDigito = NossoNumeroDigito;
            _valorDocumento = ValorDocumento;
            _valorDescontoAbatimento = ValorDescontoAbatimento;
            _valorOutrasDeducoes = ValorOutrasDeducoes;
            _valorMoraMulta = ValorMoraMulta;
            _valorOutrosAcrescimos = ValorOutrosAcrescimos;
            _valorCobrado = ValorCobrado;
            _instrucaoLinha1 = InstrucaoLinha1;
            _instrucaoLinha2 = InstrucaoLinha2;
            _instrucaoLinha3 = InstrucaoLinha3;
            _instrucaoLinha4 = InstrucaoLinha4;
            _instrucaoLinha5 = InstrucaoLinha5;
            _nomeSacado = NomeSacado;
            _cpfcnpjSacado = CpfcnpjSacado;
            _enderecoSacado = EnderecoSacado;
            _cepSacado = CepSacado;
            _nomeAvalista = NomeAvalista;

            // The barcode must be stored before the typable line is built, because block 4 is read
            // from it. An unsupported bank code makes GetCampoLivreCodBarras throw here, so the
            // constructor itself fails.
            _codigoBarras = MontarCodigoBarras();
            #region Linha Digitavel
            _linhaDigitavelCampo1 = GetLinhaDigitavelCampo1();
            _linhaDigitavelCampo2 = GetLinhaDigitavelCampo2();
            _linhaDigitavelCampo3 = GetLinhaDigitavelCampo3();
            _linhaDigitavelCampo4 = GetLinhaDigitavelCampo4();
            _linhaDigitavelCampo5 = GetLinhaDigitavelCampo5();
            #endregion
        }

        #region Métodos do Boleto
        private string MontarCodigoBarras()
        {
            // PadLeft only adds zeros and never truncates, so a code longer than three characters
            // lengthens the whole barcode.
            string part1 = this.codigoBanco.ToString().PadLeft(3, '0');
            string part2 = "9";
            string part3 = GetFatorVencimentoCodBarras(dataVencimentoDocumento);
            // Convert.ToInt32 rounds the cents to the nearest integer, with halves going to even.
            // For example 123.45 gives 12345, padded to "0000012345". A value above 21,474,836.47
            // exceeds int and throws OverflowException.
            string part4 = Convert.ToInt32(valorDocumento * 100).ToString().PadLeft(10, '0');
            string part5 = GetCampoLivreCodBarras();
            // The check digit is computed over the other 43 characters in their final order,
            // leaving itself out.
            int dv = GetDigitoVerificadorCodBarras(part1 + part2 + part3 + part4 + part5);

            // Concat inserts the check digit as the fifth character; with nominal widths the total
            // is 3+1+1+4+10+25 = 44.
            return string.Concat(part1, part2, dv, part3, part4, part5);
        }
        /// <summary>
        /// Selects the layout by exact string match of codigoBanco against the enum numbers ("237",
        /// "756", "341", "748"), so a code such as "0237" falls through to the exception. Each
        /// layout reaches 25 characters only when the padded inputs fit their widths and the digit
        /// fields hold one character each.
        /// </summary>
        private string GetCampoLivreCodBarras()
        {
            StringBuilder campoLivreCodigoBarras = new StringBuilder(25);
            if (this.codigoBanco == EnumCobranca.BANCO.BRADESCO.GetHashCode().ToString())
            {
                // Bradesco layout: agency 4 + carteira 2 + nosso número 11 + account 7 + "0" = 25
                // characters.
                campoLivreCodigoBarras.Append(agenciaNumero.PadLeft(4, '0'));
                campoLivreCodigoBarras.Append(carteira.ToString().PadLeft(2, '0'));
                campoLivreCodigoBarras.Append(nossoNumero.PadLeft(11, '0'));
                campoLivreCodigoBarras.Append(contaCorrenteNumero.PadLeft(7, '0'));
                campoLivreCodigoBarras.Append("0");
            }
            else if (this.codigoBanco == EnumCobranca.BANCO.SICOOB.GetHashCode().ToString())
            {
                // Only the first character of the carteira text is kept, so carteira 45 gives "4".
                // With a one-character nossoNumeroDigito the parts total 1+4+2+7+7+1+3 = 25.
                campoLivreCodigoBarras.Append(carteira.ToString().Substring(0, 1)); // Considerando que neste parâmetro será carregado apenas um carácter, 4 ou 6.
                campoLivreCodigoBarras.Append(agenciaNumero.PadLeft(4, '0'));
                campoLivreCodigoBarras.Append("02");
                campoLivreCodigoBarras.Append(codigoEmpresa.PadLeft(7, '0')); // PadLeft para 7 zeros a esquerda
                campoLivreCodigoBarras.Append(nossoNumero.PadLeft(7, '0')); // PadLeft para 7 zeros a esquerda
                campoLivreCodigoBarras.Append(nossoNumeroDigito);
                campoLivreCodigoBarras.Append("001");
            }
            else if (this.codigoBanco == EnumCobranca.BANCO.ITAU.GetHashCode().ToString())
            {
                // Itaú layout: 3+8+1+4+5+1+3 = 25 characters, provided both check digits are one
                // character.
                campoLivreCodigoBarras.Append(carteira.ToString().PadLeft(3, '0'));
                campoLivreCodigoBarras.Append(nossoNumero.ToString().PadLeft(8, '0'));
                campoLivreCodigoBarras.Append(nossoNumeroDigito.ToString());
                campoLivreCodigoBarras.Append(agenciaNumero.ToString().PadLeft(4, '0'));
                campoLivreCodigoBarras.Append(contaCorrenteNumero.ToString().PadLeft(5, '0'));
                campoLivreCodigoBarras.Append(contaCorrenteDigito.ToString());
                campoLivreCodigoBarras.Append("000");
            }
            else if (this.codigoBanco == EnumCobranca.BANCO.SICREDI.GetHashCode().ToString())
            {
                // Sicredi layout: the first 24 characters (1+1+9+4+2+5+1+1) are built first, then
                // their Mod11_2 digit is appended as the 25th. The "1"/"0" flag depends only on
                // whether the value is positive.
                campoLivreCodigoBarras.Append("3"); //STATIC - FIXO
                campoLivreCodigoBarras.Append("1"); //STATIC - FIXO
                campoLivreCodigoBarras.Append(nossoNumero.ToString().PadLeft(8, '0') + nossoNumeroDigito.ToString());
                campoLivreCodigoBarras.Append(agenciaNumero.ToString().PadLeft(4, '0'));
                campoLivreCodigoBarras.Append("07"); //STATIC - FIXO
                campoLivreCodigoBarras.Append(codigoEmpresa.ToString().PadLeft(5, '0'));
                campoLivreCodigoBarras.Append(valorDocumento > 0 ? "1" : "0");
                campoLivreCodigoBarras.Append("0"); //STATIC - FIXO
                campoLivreCodigoBarras.Append(GetDigitoVerificadorCampoLivre(campoLivreCodigoBarras.ToString()));
            }
            else
            {
                // Banco informado não possui método para geração do código de barras.
                throw new Exception("Método GetCampoLivreCodBarras não implementado para o banco com código " + this.codigoBanco.ToString() + ".");
            }

            return campoLivreCodigoBarras.ToString();
        }
        /// <summary>
        /// Counts whole days from 7 Oct 1997. The second branch adds 1000 days and measures from 3
        /// Jul 2000, which is exactly 1000 days after that base, so both branches give the same
        /// number: a due date of 3 Jul 2000 gives "1000". The result is not padded to four digits.
        /// </summary>
        private string GetFatorVencimentoCodBarras(DateTime dataVencto)
        {
            if (dataVencto > DateTime.MinValue)
            {
                if (this.codigoBanco == EnumCobranca.BANCO.BRADESCO.GetHashCode().ToString() ||
                    this.codigoBanco == EnumCobranca.BANCO.ITAU.GetHashCode().ToString() ||
                    this.codigoBanco == EnumCobranca.BANCO.SICREDI.GetHashCode().ToString())
                {
                    DateTime baseFator = new DateTime(1997, 10, 7);
                    TimeSpan dias = dataVencto - baseFator;
                    return dias.Days.ToString();
                }
                else
                {
                    DateTime baseFator2000 = new DateTime(2000, 7, 3);
                    TimeSpan diffDays = dataVencto.AddDays(1000) - baseFator2000;
                    return diffDays.Days.ToString();
                }
            }
            // Reached only by the default DateTime (MinValue), which stands for "no due date".
            return "0000";
        }
        private int GetDigitoVerificadorCodBarras(string codigoSemDigito)
        {
            // Weights run 2 to 9, so the cycle restarts after every eighth digit from the right.
            return Mod11(codigoSemDigito, 9);
        }
        private string GetDigitoVerificadorCampoLivre(string campoLivre)
        {
            return Mod11_2(campoLivre, 9);
        }
        /// <summary>
        /// Weights 2..pesoMaximo repeat from the rightmost digit. A result of 10 or 11, or a remainder of 1,
        /// gives 1, so the digit is never 0. A non-digit character throws FormatException.
        /// </summary>
        private int Mod11(string seq, int pesoMaximo)
        {
            int result;
            int soma = 0;
            int fator = 2;
            for (int posicao = seq.Length; posicao > 0; posicao += -1)
            {
                // Strings.Mid is 1-based, so posicao runs from seq.Length down to 1 and the
                // rightmost digit is read first.
                soma += (Convert.ToInt32(Strings.Mid(seq, posicao, 1)) * fator);
                if (fator == pesoMaximo)
                {
                    fator = 2;
                }
                else
                {
                    fator += 1;
                }
            }
            // Example: "12" gives 2×2 + 1×3 = 7, and 11 − 7 = 4.
            result = 11 - soma % 11;
            if (result > 9 | result == 0 | result == 1)
            {
                result = 1;
            }
            return result;
        }
        /// <summary>
        /// Weights cycle 2 to 9 starting at the rightmost digit. A remainder of 0 or 1 gives "0";
        /// any other remainder r gives 11 − r, which is always a single digit from 1 to 9. Example:
        /// "12" sums to 7, giving "4".
        /// </summary>
        private static string Mod11_2(string seq, int pesoMaximo)
        {
            try
            {
                int fator = 2;
                int peso = 0;
                string resultado = string.Empty;
                for (int i = (seq.Length - 1); i >= 0; i--)
                {
                    var digito = Convert.ToInt32(seq[i].ToString());
                    peso += digito * fator;
                    fator = (fator >= 9 ? 2 : (fator + 1));
                }
                // For the non-negative sums built here, these two lines compute peso % 11.
                int NumeroInteiro = ((peso / 11) * 11);
                int resto = (peso - NumeroInteiro);
                if ((resto == 0) || (resto == 1))
                {
                    resultado = "0";
                }
                else
                {
                    resultado = Convert.ToString((11 - resto));
                }
                return resultado;
            }
            catch (Exception ex)
            {
                // Any failure, such as a non-digit character, surfaces as a plain Exception that
                // carries only the original message.
                throw new Exception(ex.Message);
            }
        }

        #region Linha Digitavel

        /// <summary>
        /// Built from the bank code, "9" and the first five free-field characters, formatted as 5
        /// "." 4 digits followed by the Mod10 digit of those 9 digits. Example: "237" + "9" +
        /// "12340" sums to 35, so the digit is 5 and the block reads "23791.23405 ".
        /// </summary>
        private string GetLinhaDigitavelCampo1()
        {
            string part1 = this.codigoBanco.ToString().PadLeft(3, '0');
            string part2 = "9";
            string part3 = GetCampoLivreCodBarras().Substring(0, 5);
            int dac = Mod10(part1 + part2 + part3);
            return string.Format("{0}{1}{2}.{3}{4} ", part1, part2, part3.Substring(0, 1), part3.Substring(1, 4), dac);
        }
        /// <summary>
        /// Uses free-field characters 6 to 15. Like block 3, it rebuilds the free field from the
        /// current properties rather than slicing the stored barcode.
        /// </summary>
        private string GetLinhaDigitavelCampo2()
        {
            string part1 = GetCampoLivreCodBarras().Substring(5, 10);
            int dac = Mod10(part1);
            return string.Format("{0}.{1}{2} ", part1.Substring(0, 5), part1.Substring(5, 5), dac);
        }
        private string GetLinhaDigitavelCampo3()
        {
            // Uses free-field characters 16 to 25; Substring throws ArgumentOutOfRangeException if
            // the free field is shorter than 25 characters.
            string part1 = GetCampoLivreCodBarras().Substring(15, 10);
            int dac = Mod10(part1);
            return string.Format("{0}.{1}{2} ", part1.Substring(0, 5), part1.Substring(5, 5), dac);
        }
        private string GetLinhaDigitavelCampo4()
        {
            // Returns the barcode's fifth character, which is its Mod11 check digit.
            return this.codigoBarras.Substring(4, 1);
        }
        private string GetLinhaDigitavelCampo5()
        {
            // Returns the same 14 characters that fill barcode positions 6 to 19, with no
            // separator or trailing space.
            string part1 = GetFatorVencimentoCodBarras(dataVencimentoDocumento);
            string part2 = Convert.ToInt32(valorDocumento * 100).ToString().PadLeft(10, '0');
            return string.Concat(part1 + part2);
        }
        /// <summary>
        /// Weights alternate 2, 1 starting at the rightmost digit. A product above 9 is replaced by
        /// the sum of its digits (7×2 = 14 becomes 5). The result is (10 − sum mod 10) mod 10, so a
        /// sum of 30 gives 0, not 10.
        /// </summary>
        private int Mod10(string seq)
        {
            int soma = 0;
            int fator = 2;
            int posicao, tamanho = seq.Length;
            for (posicao = tamanho; posicao > 0; posicao += -1)
            {
                int parcial = (Convert.ToInt32(Strings.Mid(seq, posicao, 1)) * fator);
                if (parcial > 9)
                {
                    parcial = (parcial / 10) + (parcial % 10);
                }
                soma += parcial;
                if (fator == 2)
                {
                    fator = 1;
                }
                else
                {
                    fator++;
                }
            }
            int resto = soma % 10;
            return (10 - resto) % 10;
        }
        #endregion
        #endregion
    }
}
