/*
 * Builds one detail line of a CNAB 400 remittance file. LoadStruct validates the address and CEP,
 * strips accents from the free-text fields and stores every value. Reading linha then runs
 * WriteLine, which lays the stored fields out as fixed-width text. Numbers are zero-padded on the
 * left, text is space-padded on the right, and amounts become integer cents. With any other
 * layout, linha is an empty string.
 */
using System;
using System.Text;

namespace Utils.Classes.Cobranca.Bradesco
{
    public struct Remessa_Transacao_Bradesco
    {
        public int _01identificacaoRegistro { get; set; }
        public string _02identificacaoEmpresaCedente { get; set; }
        public string _03numeroControleParticipante { get; set; }
        public string _04codBancoDebitado { get; set; }
        public Boolean _05consideraMulta { get; set; }
        public decimal _06percMulta { get; set; }
        public string _07nossoNumero { get; set; }
        public string _08nossoNumeroDigito { get; set; }
        public decimal _09descontoBonificacaoDia { get; set; }
        public int _10condicaoEmissaoPapeletaCobranca { get; set; }
        public Boolean _11emiteBoletoDebitoAutomatico { get; set; }
        public string _12numeroDocumento { get; set; }
        public DateTime _13dataVenctoTitulo { get; set; }
        public decimal _14valorTitulo { get; set; }
        public string _15especieTitulo { get; set; }
        public DateTime _16dataEmissaoTitulo { get; set; }
        public string _17codInstrucao1 { get; set; }
        public string _17codInstrucao2 { get; set; }
        public decimal _18valorJurosDia { get; set; }
        public decimal _19valorDesconto { get; set; }
        public decimal _20valorIOF { get; set; }
        public decimal _21valorAbatimento { get; set; }
        public string _22identificacaoTipoSacado { get; set; }
        public string _23numInscricaoSacado { get; set; }
        public string _24nomeSacado { get; set; }
        public string _25enderecoCompletoSacado { get; set; }
        public string _26mensagem1 { get; set; }
        public string _27cepSacado { get; set; }
        public string _28cepSufixoSacado { get; set; }
        public string _29mensagem2SacadorAvalista { get; set; }
        public int _30numeroSequencialRegistro { get; set; }

        public EnumCobranca.CNAB cnab { get; set; }


        /// <summary>
        /// Rebuilt on every read, so it always reflects the current field values; nothing is
        /// cached.
        /// </summary>
        public string linha
        {
            get
            {
                return this.WriteLine();
            }
        }

        /// <summary>
        /// Takes every field as a parameter and stores it, with no defaulting, so callers must
        /// supply non-null strings for every field WriteLine formats.
        /// </summary>
        public void LoadStruct(EnumCobranca.CNAB cnabModelo, int identificacaoRegistro, string identificacaoEmpresaCedente, string numeroControleParticipante, string codBancoDebitado, Boolean consideraMulta, decimal percMulta,
            string nossoNumero, string nossoNumeroDigito, decimal descontoBonificacaoDia, int condicaoEmissaoPapeletaCobranca, Boolean emiteBoletoDebitoAutomatico, string numeroDocumento, DateTime dataVenctoTitulo,
            decimal valorTitulo, string especieTitulo, DateTime dataEmissaoTitulo, string codInstrucao1, string codInstrucao2, decimal valorJurosDia, decimal valorDesconto, decimal valorIOF, decimal valorAbatimento,
            string identificacaoTipoSacado, string numInscricaoSacado, string nomeSacado, string enderecoCompletoSacado, string mensagem1, string cepSacado, string cepSufixoSacado, string mensagem2SacadorAvalista, int numeroSequencialRegistro)
        {
            try
            {
                if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
                {
                    // For CNAB 400 the caller's value is overridden, so the line always starts
                    // with record type 1.
                    identificacaoRegistro = 1;

                    // Only CNAB 400 is validated. A null or empty address or CEP throws before any
                    // field is assigned, so the struct keeps whatever it held before.
                    if (enderecoCompletoSacado == null || enderecoCompletoSacado.Equals(string.Empty))
                    {
                        throw new Exception("O Sacado [ " + nomeSacado + "] não possui nenhum endereço relacionado!");
                    }
                    if (cepSacado == null || cepSacado.Equals(string.Empty))
                    {
                        throw new Exception("O Sacado [ " + nomeSacado + "] não possui nenhum CEP relacionado!");
                    }

                }


                cnab = cnabModelo;
                _01identificacaoRegistro = identificacaoRegistro;
                _02identificacaoEmpresaCedente = identificacaoEmpresaCedente;
                // RemoverAcentos normalises to FormD and drops the combining marks, so "João"
                // becomes "Joao". It calls Normalize on its argument, so a null control number,
                // name, address or message throws. Fields assigned earlier stay set when that
                // happens.
                _03numeroControleParticipante = Utilitarios.RemoverAcentos(numeroControleParticipante);
                _04codBancoDebitado = codBancoDebitado;
                _05consideraMulta = consideraMulta;
                _06percMulta = percMulta;
                _07nossoNumero = nossoNumero;
                _08nossoNumeroDigito = nossoNumeroDigito;
                _09descontoBonificacaoDia = descontoBonificacaoDia;
                _10condicaoEmissaoPapeletaCobranca = condicaoEmissaoPapeletaCobranca;
                _11emiteBoletoDebitoAutomatico = emiteBoletoDebitoAutomatico;
                _12numeroDocumento = numeroDocumento;
                _13dataVenctoTitulo = dataVenctoTitulo;
                _14valorTitulo = valorTitulo;
                _15especieTitulo = especieTitulo;
                _16dataEmissaoTitulo = dataEmissaoTitulo;
                _17codInstrucao1 = codInstrucao1;
                _17codInstrucao2 = codInstrucao2;
                _18valorJurosDia = valorJurosDia;
                _19valorDesconto = valorDesconto;
                _20valorIOF = valorIOF;
                _21valorAbatimento = valorAbatimento;
                _22identificacaoTipoSacado = identificacaoTipoSacado;
                _23numInscricaoSacado = numInscricaoSacado;
                _24nomeSacado = Utilitarios.RemoverAcentos(nomeSacado);
                _25enderecoCompletoSacado = Utilitarios.RemoverAcentos(enderecoCompletoSacado);
                _26mensagem1 = Utilitarios.RemoverAcentos(mensagem1);
                _27cepSacado = cepSacado;
                _28cepSufixoSacado = cepSufixoSacado;
                _29mensagem2SacadorAvalista = Utilitarios.RemoverAcentos(mensagem2SacadorAvalista);
                _30numeroSequencialRegistro = numeroSequencialRegistro;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// The widths add up to exactly 400 only when each unpadded value has its expected length.
        /// The name, address, messages and CEP parts are also cut to width. The other text fields
        /// are padded but not cut, so a longer value lengthens the line and shifts every later
        /// column.
        /// </summary>
        private string WriteLine()
        {
            try
            {
                StringBuilder builder = new StringBuilder();

                if (cnab == EnumCobranca.CNAB.CNAB_400)
                {
                    builder.Append(_01identificacaoRegistro);
                    builder.Append(string.Empty.PadRight(19, ' '));
                    builder.Append(_02identificacaoEmpresaCedente.ToUpper().PadRight(17, ' '));
                    builder.Append(_03numeroControleParticipante.ToUpper().PadRight(25, ' '));
                    builder.Append(_04codBancoDebitado.PadLeft(3, '0'));
                    // A fine is flagged with "2"; without one, "0" is written, followed by the
                    // percentage in hundredths.
                    builder.Append((_05consideraMulta) ? "2" : "0");
                    // Convert.ToInt32 rounds a decimal to the nearest integer, with ties going to
                    // the even number. A fine of 2.5% becomes 250, written as "0250".
                    builder.Append(Convert.ToInt32(_06percMulta * 100).ToString().PadLeft(4, '0'));
                    builder.Append(_07nossoNumero.PadLeft(11, '0'));
                    // Written with no padding, so the check digit is expected to be exactly one
                    // character.
                    builder.Append(_08nossoNumeroDigito.ToUpper());
                    builder.Append(Convert.ToInt32(_09descontoBonificacaoDia * 100).ToString().PadLeft(10, '0'));
                    // Appended as the plain integer, so only a single-digit value keeps the
                    // columns aligned.
                    builder.Append(_10condicaoEmissaoPapeletaCobranca);
                    // The flag is inverted against the field name's sense: "0" when true and "N"
                    // when false.
                    builder.Append((_11emiteBoletoDebitoAutomatico) ? "0" : "N");
                    builder.Append(string.Empty.PadRight(10, ' '));
                    builder.Append(string.Empty.PadRight(4, ' '));
                    builder.Append("01"); //Cobrança Simples
                    builder.Append(_12numeroDocumento.ToUpper().PadRight(10, ' '));
                    // "ddMMyy" produces six digits with a two-digit year.
                    builder.Append(_13dataVenctoTitulo.ToString("ddMMyy"));
                    // An amount of 150.75 becomes 15075 cents, written as "0000000015075". Values
                    // above int.MaxValue cents overflow and throw.
                    builder.Append(Convert.ToInt32(_14valorTitulo * 100).ToString().PadLeft(13, '0'));
                    builder.Append("000");
                    builder.Append("00000"); //Como só existe cobrança simples, o Agente de cobrança é Zerado!
                    builder.Append(_15especieTitulo.PadLeft(2, '0'));
                    builder.Append("N");
                    builder.Append(_16dataEmissaoTitulo.ToString("ddMMyy"));
                    builder.Append(_17codInstrucao1.PadLeft(2, '0'));
                    builder.Append(_17codInstrucao2.PadLeft(2, '0'));
                    builder.Append(Convert.ToInt32(_18valorJurosDia * 100).ToString().PadLeft(13, '0'));
                    builder.Append("000000" + /*ddMMyy de Limite para Recebimento de Desconto*/ "");
                    builder.Append(Convert.ToInt32(_19valorDesconto * 100).ToString().PadLeft(13, '0'));
                    builder.Append(Convert.ToInt32(_20valorIOF * 100).ToString().PadLeft(13, '0'));
                    builder.Append(Convert.ToInt32(_21valorAbatimento * 100).ToString().PadLeft(13, '0'));
                    builder.Append(_22identificacaoTipoSacado.PadLeft(2, '0'));
                    // Dots, dashes and slashes are removed from the document number, which is then
                    // zero-padded to 14 digits; nothing longer is cut.
                    builder.Append(_23numInscricaoSacado.Replace(".", "").Replace("-", "").Replace("/", "").PadLeft(14, '0'));
                    builder.Append(_24nomeSacado.ToUpper().PadRight(40, ' ').Substring(0, 40));
                    builder.Append(_25enderecoCompletoSacado.ToUpper().PadRight(40, ' ').Substring(0, 40));
                    builder.Append(_26mensagem1.ToUpper().PadRight(12, ' ').Substring(0, 12));
                    // The dash is removed and only the first five characters are kept. "12345-678"
                    // becomes "12345678" and then "12345"; the three-digit suffix comes from
                    // _28cepSufixoSacado instead.
                    builder.Append(_27cepSacado.Replace("-", "").PadLeft(5, '0').Substring(0, 5));
                    builder.Append(_28cepSufixoSacado.PadLeft(3, '0').Substring(0, 3));
                    builder.Append(_29mensagem2SacadorAvalista.ToUpper().PadRight(60, ' ').Substring(0, 60));
                    // The record sequence is zero-padded to six digits and fills columns 395–400.
                    builder.Append(_30numeroSequencialRegistro.ToString().PadLeft(6, '0'));
                }

                // For any layout other than CNAB 400 nothing was appended, so the result is an
                // empty string.
                return builder.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
