/*
 * Reads one transaction line of a CNAB 400 return file into the struct: the bill identifiers, the
 * occurrence code and date, the amounts and the credit date. LoadStruct cuts each field from a
 * fixed zero-based offset and wraps each read in its own try, so the error message names the field
 * and the sequence number already read. getOcorrencia turns the two-character occurrence code into
 * an enum value. Models other than CNAB_400 are rejected.
 */
using System;

namespace Utils.Classes.Cobranca.Itau
{
    public struct Retorno_Transacao_Itau
    {
        public int _seq { get; set; }

        public String _nossoNumero { get; set; }
        public String _codCarteira { get; set; }
        public EnumCobranca.RETORNO_OCORRENCIA _idOcorrencia { get; set; }
        public DateTime _dataOcorrencia { get; set; }
        public decimal _valorTitulo { get; set; }
        public decimal _valorPago { get; set; }
        public decimal _valorJuros { get; set; }
        public decimal _valorMulta { get; set; }
        public decimal _valorDesconto { get; set; }
        public decimal _valorTarifaCobranca { get; set; }
        /// <summary>
        /// Null when the return line reports no credit.
        /// </summary>
        public Nullable<DateTime> _dataCredito { get; set; }
        public EnumCobranca.CNAB _cnab { get; set; }

        /// <summary>
        /// NOVA PROPRIEDADE -  ID do Título = Nosso Número + Carteira
        /// </summary>
        public decimal _idTitulo { get; set; }

        /// <summary>
        /// The sequence is read first from index 394, so the line must be at least 400 characters
        /// long; its value then labels every later error message.
        /// </summary>
        public void LoadStruct(EnumCobranca.CNAB cnabModelo, String linha)
        {
            try
            {
                this._cnab = cnabModelo;

                if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
                {


                    #region 7 SEQUENCIAL 1A6 (394)
                    try
                    {
                        this._seq = int.Parse(linha.Substring(394, 6));
                    }
                    catch (Exception ex) { throw new Exception("Ocorreu um Erro na Leitura do Sequencial [Linha:" + this._seq.ToString() + 
                                                                    " Coluna:395 + 6 Posições]: " + ex.Message); }
                    #endregion

                    #region 62 NOSSO NÚMERO 	Nosso	Seu Número Alfanumérico	63 a 70  X(08)	Alfanumérico

                    try
                    {
                        // Kept as text, so leading zeros and any letters stay exactly as sent.
                        this._nossoNumero = linha.Substring(62, 8);
                    }
                    catch (Exception ex) { throw new Exception("Ocorreu um Erro na Leitura do Nosso Número [Linha:" + this._seq.ToString() +
                                                                    " Coluna:63 + 8 Posições]: " + ex.Message); }

                    #endregion

                    #region COD CARTEIRA 83 (82 a 84)

                    try
                    {
                    this._codCarteira = linha.Substring(82, 3);
                    }
                    catch (Exception ex) { throw new Exception("Ocorreu um Erro na Leitura da Carteira [Linha:" + this._seq.ToString() + " Coluna:83 + 3 Posições]: " + ex.Message); }

                    #endregion

                    #region ID OCORRENCIA 	109 (109 a 110)

                    try
                    {
                        // Example: 06 at index 108 is mapped to LIQUIDAÇÃO_NORMAL.
                        this._idOcorrencia = getOcorrencia(linha.Substring(108, 2));
                    }
                    catch (Exception ex) { throw new Exception("Ocorreu um Erro na Leitura do ID da Ocorrencia [Linha:" + this._seq.ToString() + " Coluna:109 + 2 Posições]: " + ex.Message); }

                    #endregion

                    #region DATA OCORRENCIA 111 (111 a 116)

                    try
                    {
                        // Day at index 110, month at 112 and two-digit year at 114, with 2000
                        // added to the year.
                        this._dataOcorrencia = new DateTime(int.Parse(linha.Substring(114, 2)) + 2000, int.Parse(linha.Substring(112, 2)), int.Parse(linha.Substring(110, 2)));
                    }
                    catch (Exception ex) { throw new Exception("Ocorreu um Erro na Leitura da Data de Ocorrência [Linha:" + this._seq.ToString() + " Coluna:111 + 6 Posições]: " + ex.Message); }

                    #endregion

                    #region VALOR TITULO 153 (153 a 165)

                    try
                    {
                        // The 13 digits are whole cents: 0000000015075 becomes 15075, which
                        // divided by 100 gives 150.75.
                        this._valorTitulo = Utils.Classes.Utilitarios.Truncar(
                            Convert.ToDecimal(linha.Substring(152, 13)) / 100, 2);
                    }
                    catch (Exception ex) { throw new Exception("Ocorreu um Erro na Leitura do Valor do Título [Linha:" + this._seq.ToString() + " Coluna:153 + 13 Posições]: " + ex.Message); }

                    #endregion

                    #region VALOR DA TARIFA 181 (175 a 188)

                    try
                    {
                        this._valorTarifaCobranca = Utils.Classes.Utilitarios.Truncar(
                            Convert.ToDecimal(linha.Substring(175, 13)) / 100, 2);
                    }
                    catch (Exception ex) { throw new Exception("Ocorreu um Erro na Leitura do Valor do Título [Linha:" + this._seq.ToString() + " Coluna:153 + 13 Posições]: " + ex.Message); }

                    #endregion

                    #region VALOR PAGO 254 (254 a 266)

                    try
                    {
                        // The amount paid is read the same way, and then the fee read above is
                        // added, so a payment of 100.00 with a 2.50 fee is stored as 102.50. The
                        // fee must therefore be read before this step.
                        this._valorPago = Utils.Classes.Utilitarios.Truncar(Convert.ToDecimal(linha.Substring(253, 13)) / 100, 2);
                        this._valorPago = this._valorPago + this._valorTarifaCobranca;
                    }
                    catch (Exception ex) { throw new Exception("Ocorreu um Erro na Leitura do Valor Pago Documento [Linha:" + this._seq.ToString() + " Coluna:254 + 13 Posições]: " + ex.Message); }

                    #endregion

                    #region VALOR DE JUROS 267 (267 a 279)
                    
                    try
                    {
                    this._valorJuros = Utils.Classes.Utilitarios.Truncar(Convert.ToDecimal(linha.Substring(266, 13)) / 100, 2);
                    }
                    catch (Exception ex) { throw new Exception("Ocorreu um Erro na Leitura do Valor Pago de Juros [Linha:" + this._seq.ToString() + " Coluna:267 + 13 Posições]: " + ex.Message); }

                    #endregion

                    #region VALOR DESCONTO 241 (241 a 253)

                    try
                    {
                        //241 a 253	VALOR DO DESCONTO CONCEDIDO
                        this._valorDesconto = Utils.Classes.Utilitarios.Truncar(Convert.ToDecimal(linha.Substring(240, 13)) / 100, 2);
                    }
                    catch (Exception ex) { throw new Exception("Ocorreu um Erro na Leitura do Valor do Desconto Concedido [Linha:" + this._seq.ToString() + " Coluna:241 + 13 Posições]: " + ex.Message); }

                    #endregion

                    #region DATA CREDITO 	296 (296 a 301)
                    // There are three outcomes. Six plain spaces leave _dataCredito untouched, so
                    // a freshly created struct keeps null. 000000, or whitespace other than six
                    // plain spaces, sets null. Anything else is parsed as day, month and two-digit
                    // year starting at index 295.
                    try
                    {
                        //296 a 301 - DATA DO CREDITO = 000000 = NÃO HOUVE CRÉDITO

                        if (linha.Substring(295, 6) != "      ")
                        {
                            if (linha.Substring(295, 6).Trim() != String.Empty && linha.Substring(295, 6) != "000000")
                                this._dataCredito = new DateTime(int.Parse(linha.Substring(299, 2)) + 2000, int.Parse(linha.Substring(297, 2)), int.Parse(linha.Substring(295, 2)));
                            else
                                this._dataCredito = null;
                        }

                    }
                    catch (Exception ex) { throw new Exception("Ocorreu um Erro na Leitura da Data do Credito [Linha:" + this._seq.ToString() + " Coluna:296 + 6 Posições]: " + ex.Message); }
                    #endregion
                }
                else
                {
                    throw new Exception("Sistema Não Habilitado para Leitura de Arquivos de Retorno no Formato " + cnabModelo.ToString());
                }



            }
            catch (Exception Ex)
            {

                // Each inner catch has already put the field name into the message, and this
                // rethrow keeps only that message.
                throw new Exception(Ex.Message);
            }


        }

        /// <summary>
        /// Maps the occurrence codes 02, 03, 06, 16, 17 and 32 to their enum values; any other
        /// code, including spaces, becomes OUTRAS.
        /// </summary>
        private EnumCobranca.RETORNO_OCORRENCIA getOcorrencia(string Ocorrencia)
        {
            switch (Ocorrencia)
            {
                case "02": //confirmação de entrada de título - significa que o título foi registrado pelo banco 
                    return EnumCobranca.RETORNO_OCORRENCIA.ENTRADA_CONFIRMADA;
                case "03":
                    return EnumCobranca.RETORNO_OCORRENCIA.ENTRADA_REJEITADA;
                case "06":  //Títulos Liquidados Sem Registro deve ser tratado como (07) Liquidação por Conta     LIQUIDAÇÃO SEM REG 
                    return EnumCobranca.RETORNO_OCORRENCIA.LIQUIDAÇÃO_NORMAL;
                case "16":             //TÍTULO PAGO EM CHEQUE - VINCULADO 	
                    return EnumCobranca.RETORNO_OCORRENCIA.TÍTULO_PAGO_EM_CHEQUE;
                case "17":              //TÍTULOS QUE FORAM LIQUIDADOS SEM O REGISTRO DOS DADOS ORIGINAIS DA COBRANÇA 	
                    return EnumCobranca.RETORNO_OCORRENCIA.LIQUIDACAO_TITULO_NAO_REGISTRADO;
                case "32":              //32  INSTRUÇÃO REJEITADA	
                    return EnumCobranca.RETORNO_OCORRENCIA.INSTRUÇÃO_REJEITADA;
                default:
                    return EnumCobranca.RETORNO_OCORRENCIA.OUTRAS;
            }
        }
    }
}
