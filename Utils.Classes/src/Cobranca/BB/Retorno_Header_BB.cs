/*
 * Parses the first line of a CNAB 400 return file. It reads the six-digit sequence from the last
 * columns and requires it to equal 1. It then requires columns 3–9 to read RETORNO, ignoring case.
 * Any other CNAB layout is rejected, and every failure leaves as a plain Exception that carries
 * only the message.
 */
using System;

namespace Utils.Classes.Cobranca.BB
{
    public struct Retorno_Header_BB
    {
        public int _seq { get; set; }
        public string _literal { get; set; }
        public EnumCobranca.CNAB _cnab { get; set; }
        public void LoadStruct(EnumCobranca.CNAB cnabModelo, string linha)
        {
            try
            {
                _cnab = cnabModelo;
                // Zero-based index 394 with length 6 means columns 395–400, so a line shorter than
                // 400 characters throws here, before any field-specific message exists.
                _seq = int.Parse(linha.Substring(394, 6));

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
                        // Reaching this point means _seq passed the check above, so the reported
                        // line is always 1.
                        throw new Exception("Ocorreu um Erro na Leitura do Literal [Linha: " + _seq.ToString() + " Coluna: 3 + 7 Posições]: " + ex1.Message);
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
