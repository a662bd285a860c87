/*
 * Turns one 400-column detail line of a return file into typed fields. Its layout differs from the
 * other bank's reader in the nosso número, the document number and the credit date columns. The
 * sequence is read first so that each field's own try can report it along with the 1-based
 * columns. The outer catch rethrows only the message. Occurrence codes map through getOcorrencia,
 * and amounts are implied-cents values passed through Utilitarios.Truncar.
 */
using System;

namespace Utils.Classes.Cobranca.Bradesco
{
    public struct Retorno_Transacao_Bradesco
    {
        public int _seq { get; set; }
        public string _nossoNumero { get; set; }
        public string _numeroDocumento { get; set; }
        public EnumCobranca.RETORNO_OCORRENCIA _idOcorrencia { get; set; }
        public DateTime _dataOcorrencia { get; set; }
        public decimal _valorTitulo { get; set; }
        public decimal _valorPago { get; set; }
        public decimal _valorJuros { get; set; }
        public decimal _valorMulta { get; set; }
        public decimal _valorDesconto { get; set; }
        public DateTime? _dataCredito { get; set; }
        public EnumCobranca.CNAB _cnab { get; set; }
        public decimal _idTitulo { get; set; }


        /// <summary>
        /// Fields are set in order, so a failure leaves earlier ones populated. As a struct method,
        /// it changes only the copy it is called on.
        /// </summary>
        public void LoadStruct(EnumCobranca.CNAB cnabModelo, string linha)
        {
            try
            {
                _cnab = cnabModelo;
                _seq = int.Parse(linha.Substring(394, 6));

                if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
                {
                    try
                    {
                        // Eleven characters from columns 135–145 are stored as read, padding
                        // included.
                        _nossoNumero = linha.Substring(134, 11);
                    }
                    catch (Exception ex1)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do Nosso Número [Linha:" + _seq.ToString() + " Coluna:135 + 11 Posições]: " + ex1.Message);
                    }

                    try
                    {
                        // Ten characters from columns 117–126, with trailing white space removed
                        // and leading characters left untouched.
                        _numeroDocumento = linha.Substring(116, 10).TrimEnd(null);
                    }
                    catch (Exception ex1)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do Número do Documento [Linha:" + _seq.ToString() + " Coluna:117 + 10 Posições]: " + ex1.Message);
                    }

                    try
                    {
                        _idOcorrencia = getOcorrencia(linha.Substring(108, 2));
                    }
                    catch (Exception ex1)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do ID da Ocorrencia [Linha:" + _seq.ToString() + " Coluna:109 + 2 Posições]: " + ex1.Message);
                    }

                    try
                    {
                        // ddMMyy from columns 111–116; "000000" gives month 0 and is reported as a
                        // date error.
                        _dataOcorrencia = new DateTime(int.Parse(linha.Substring(114, 2)) + 2000, int.Parse(linha.Substring(112, 2)), int.Parse(linha.Substring(110, 2)));
                    }
                    catch (Exception ex1)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura da Data de Ocorrência [Linha:" + _seq.ToString() + " Coluna:111 + 6 Posições]: " + ex1.Message);
                    }

                    try
                    {
                        // Thirteen digits with two implied decimals: "0000000050000" gives 500.00.
                        _valorTitulo = Utilitarios.Truncar(Convert.ToDecimal(linha.Substring(152, 13)) / 100, 2);
                    }
                    catch (Exception ex1)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do Valor do Título [Linha:" + _seq.ToString() + " Coluna:153 + 13 Posições]: " + ex1.Message);
                    }

                    try
                    {
                        _valorPago = Utilitarios.Truncar(Convert.ToDecimal(linha.Substring(253, 13)) / 100, 2);

                    }
                    catch (Exception ex1)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do Valor Pago Documento [Linha:" + _seq.ToString() + " Coluna:254 + 13 Posições]: " + ex1.Message);
                    }
                    try
                    {
                        _valorJuros = Utilitarios.Truncar(Convert.ToDecimal(linha.Substring(266, 13)) / 100, 2);
                    }
                    catch (Exception ex1)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do Valor Pago de Juros [Linha:" + _seq.ToString() + " Coluna:267 + 13 Posições]: " + ex1.Message);
                    }
                    try
                    {
                        _valorDesconto = Utilitarios.Truncar(Convert.ToDecimal(linha.Substring(240, 13)) / 100, 2);
                    }
                    catch (Exception ex1)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do Valor do Desconto Concedido [Linha:" + _seq.ToString() + " Coluna:241 + 13 Posições]: " + ex1.Message);
                    }

                    try
                    {
                        // Only an all-blank field gives null. "000000" is not special-cased here,
                        // so it reaches new DateTime with month 0 and throws.
                        _dataCredito = (linha.Substring(295, 6).Trim() == string.Empty) ? (DateTime?)null : new DateTime(int.Parse(linha.Substring(299, 2)) + 2000, int.Parse(linha.Substring(297, 2)), int.Parse(linha.Substring(295, 2)));
                    }
                    catch (Exception ex1)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura da Data do Credito [Linha:" + _seq.ToString() + " Coluna:296 + 6 Posições]: " + ex1.Message);
                    }

                }
                else
                {
                    throw new Exception("Sistema Não Habilitado para Leitura de Arquivos de Retorno no Formato " + cnabModelo.ToString());
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Maps the raw two-character code with no trimming. Six codes are recognised; everything
        /// else, including blanks, becomes OUTRAS.
        /// </summary>
        private EnumCobranca.RETORNO_OCORRENCIA getOcorrencia(string Ocorrencia)
        {
            switch (Ocorrencia)
            {
                case "02":
                    return EnumCobranca.RETORNO_OCORRENCIA.ENTRADA_CONFIRMADA;
                case "03":
                    return EnumCobranca.RETORNO_OCORRENCIA.ENTRADA_REJEITADA;
                case "06":
                    return EnumCobranca.RETORNO_OCORRENCIA.LIQUIDAÇÃO_NORMAL;
                case "16":
                    return EnumCobranca.RETORNO_OCORRENCIA.TÍTULO_PAGO_EM_CHEQUE;
                case "17":
                    return EnumCobranca.RETORNO_OCORRENCIA.LIQUIDACAO_TITULO_NAO_REGISTRADO;
                case "32":
                    return EnumCobranca.RETORNO_OCORRENCIA.INSTRUÇÃO_REJEITADA;
                default:
                    return EnumCobranca.RETORNO_OCORRENCIA.OUTRAS;
            }
        }
    }
}
