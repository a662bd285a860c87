/*
 * Turns one 400-column detail line of a return file into typed fields. It reads the sequence
 * number first so that later error messages can cite it. Each field is then read in its own try,
 * which rewrites any failure as a message naming the field and its 1-based columns. The outer
 * catch rethrows only that message. The occurrence code goes through getOcorrencia, and monetary
 * fields go through Utilitarios.Truncar.
 */
using System;

namespace Utils.Classes.Cobranca.BB
{
    public struct Retorno_Transacao_BB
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
        public string _codCarteira { get; set; }


        /// <summary>
        /// Fields are assigned one by one, so a failure partway leaves earlier fields already set
        /// on this struct. Because LoadStruct mutates a struct, calling it on a copy, such as a
        /// value read out of a list, changes only that copy.
        /// </summary>
        public void LoadStruct(EnumCobranca.CNAB cnabModelo, string linha)
        {
            try
            {
                _cnab = cnabModelo;
                // If the sequence itself fails to parse, only _cnab has been set, and the error
                // carries no line or column information.
                _seq = int.Parse(linha.Substring(394, 6));

                if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
                {
                    try
                    {
                        // Kept exactly as read: 10 characters, untrimmed, with any padding zeros
                        // left in place.
                        _nossoNumero = linha.Substring(70, 10);
                    }
                    catch (Exception ex1)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do Nosso Número [Linha:" + _seq.ToString() + " Coluna:71 + 10 Posições]: " + ex1.Message);
                    }

                    try
                    {
                        // TrimEnd(null) strips trailing white space only; leading spaces or zeros
                        // stay in the document number.
                        _numeroDocumento = linha.Substring(38, 25).TrimEnd(null);
                    }
                    catch (Exception ex1)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do Número do Documento [Linha:" + _seq.ToString() + " Coluna:39 + 25 Posições]: " + ex1.Message);
                    }

                    try
                    {
                        _codCarteira = linha.Substring(91, 3).TrimEnd(null);
                    }
                    catch (Exception ex1)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do Código da Carteira [Linha:" + _seq.ToString() + " Coluna:92 + 3 Posições]: " + ex1.Message);
                    }

                    try
                    {
                        // Unknown codes map to OUTRAS instead of throwing, so this try mainly
                        // reports a line too short to reach columns 109–110.
                        _idOcorrencia = getOcorrencia(linha.Substring(108, 2));
                    }
                    catch (Exception ex1)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do ID da Ocorrencia [Linha:" + _seq.ToString() + " Coluna:109 + 2 Posições]: " + ex1.Message);
                    }

                    try
                    {
                        // The field is ddMMyy; the two-digit year is added to 2000. An all-zero or
                        // blank field gives month 0 or a parse error, which is reported with this
                        // message.
                        _dataOcorrencia = new DateTime(int.Parse(linha.Substring(114, 2)) + 2000, int.Parse(linha.Substring(112, 2)), int.Parse(linha.Substring(110, 2)));
                    }
                    catch (Exception ex1)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura da Data de Ocorrência [Linha:" + _seq.ToString() + " Coluna:111 + 6 Posições]: " + ex1.Message);
                    }

                    try
                    {
                        // Amounts are 13 digits with two implied decimals: "0000000012345" gives
                        // 12345 / 100 = 123.45. Truncar then cuts to two places, which leaves a
                        // value already divided by 100 unchanged. Blanks make Convert.ToDecimal
                        // throw.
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
                        // The discount occupies columns 241–253, just before the paid amount at
                        // 254–266, which is followed by interest at 267–279.
                        _valorDesconto = Utilitarios.Truncar(Convert.ToDecimal(linha.Substring(240, 13)) / 100, 2);
                    }
                    catch (Exception ex1)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do Valor do Desconto Concedido [Linha:" + _seq.ToString() + " Coluna:241 + 13 Posições]: " + ex1.Message);
                    }

                    try
                    {
                        // The credit date is optional: blank or "000000" gives null. Any other
                        // value is read as ddMMyy from columns 176–181, with the same 2000-based
                        // year as the occurrence date.
                        _dataCredito = (linha.Substring(175, 6).Trim() == string.Empty || linha.Substring(175, 6).Trim() == "000000") ? (DateTime?)null : new DateTime(int.Parse(linha.Substring(179, 2)) + 2000, int.Parse(linha.Substring(177, 2)), int.Parse(linha.Substring(175, 2)));
                    }
                    catch (Exception ex1)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura da Data do Credito [Linha:" + _seq.ToString() + " Coluna:176 + 6 Posições]: " + ex1.Message);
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
        /// Maps the two-character occurrence code exactly as read, with no trimming. Code 05
        /// becomes LIQUIDACAO_TITULO_NAO_REGISTRADO here, whereas the Bradesco reader uses 17 for
        /// that value. Anything unmatched, including blanks, becomes OUTRAS.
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
                case "05":
                    return EnumCobranca.RETORNO_OCORRENCIA.LIQUIDACAO_TITULO_NAO_REGISTRADO;
                default:
                    return EnumCobranca.RETORNO_OCORRENCIA.OUTRAS;
            }
        }
    }
}
