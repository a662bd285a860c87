/*
 * Parses the first line of a CNAB 400 return file. It requires sequence 1 in columns 395–400 and
 * RETORNO in columns 3–9. It then reads the company code and the credit date. Other layouts are
 * rejected, and each failure is rethrown as a plain Exception with a message naming the field and
 * its 1-based columns.
 */
using System;

namespace Utils.Classes.Cobranca.Bradesco
{
    public struct Retorno_Header_Bradesco
    {
        public int _seq { get; set; }
        public string _literal { get; set; }
        public int _codEmpresa { get; set; }
        public DateTime _dataCredito { get; set; }
        public EnumCobranca.CNAB _cnab { get; set; }

        public void LoadStruct(EnumCobranca.CNAB cnabModelo, string linha)
        {
            try
            {
                _cnab = cnabModelo;
                _seq = int.Parse(linha.Substring(394, 6));

                // This check runs before the layout test, so a wrong sequence is reported even
                // when the layout is unsupported.
                if (_seq != 1)
                {
                    throw new Exception("Conteúdo Diferente de [000001] ");
                }

                if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
                {
                    try
                    {
                        _literal = linha.Substring(2, 7);
                        if (_literal.ToUpper() != "RETORNO")
                        {
                            throw new Exception("Conteúdo Diferente de [Retorno]");
                        }
                    }
                    catch (Exception ex1)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do Literal [Linha: " + _seq.ToString() + " Coluna: 3 + 7 Posições]: " + ex1.Message);
                    }

                    try
                    {
                        // Convert.ToInt32 accepts leading zeros and surrounding spaces, but all 20
                        // characters must form a number that fits in an int. A larger value throws
                        // OverflowException, and any non-digit throws FormatException.
                        _codEmpresa = Convert.ToInt32(linha.Substring(26, 20));
                    }
                    catch (Exception ex1)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura do Código da Empresa [Linha: " + _seq.ToString() + " Coluna: 27 + 20 Posições]: " + ex1.Message);
                    }

                    try
                    {
                        // Read as ddMMyy from columns 380–385, with the year added to 2000. Unlike
                        // the detail readers, a blank or all-zero value here throws rather than
                        // giving null.
                        _dataCredito = new DateTime(int.Parse(linha.Substring(383, 2)) + 2000, int.Parse(linha.Substring(381, 2)), int.Parse(linha.Substring(379, 2)));
                    }
                    catch (Exception ex1)
                    {
                        throw new Exception("Ocorreu um Erro na Leitura da Data de Crédito [Linha: " + _seq.ToString() + " Coluna: 380 + 6 Posições]: " + ex1.Message);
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

    }
}
