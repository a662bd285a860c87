/*
 * Reads the header line of a CNAB 400 return file and keeps its sequence number, its literal and
 * its credit date. LoadStruct first requires the sequence at index 394 to be 1. Then, only for
 * CNAB_400, it checks the literal and builds the date, and it rejects any other model. Every
 * failure reaches the caller as a plain Exception whose message names the field that failed.
 */
using System;

namespace Utils.Classes.Cobranca.Itau
{
    public struct Retorno_Header_Itau
    {
        public int _seq { get; set; }
        public String _literal { get; set; }
        public DateTime _dataCredito { get; set; }
        public EnumCobranca.CNAB _cnab { get; set; }

        public void LoadStruct(EnumCobranca.CNAB cnabModelo, String linha)
        {
            try
            {
                this._cnab = cnabModelo;
                //7	SEQUENCIAL	1A6	000001
                this._seq = int.Parse(linha.Substring(394, 6));
                // This check runs before the model check, so whatever the model, the line must be
                // at least 400 characters long and carry 000001 at this position.
                if (_seq != 1)
                    throw new Exception("Conteúdo Diferente de [000001] ");

                if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
                {
                    //3	LITERAL DE RETORNO	3A9	RETORNO
                    try
                    {
                        this._literal = linha.Substring(2, 7);
                        // Compared after ToUpper, so the literal is accepted in any letter case.
                        if (_literal.ToUpper() != "RETORNO")
                            throw new Exception("Conteúdo Diferente de [Retorno]");
                    }
                    catch (Exception ex) { throw new Exception("Ocorreu um Erro na Leitura do Literal [Linha: " + this._seq.ToString() + " Coluna: 3 + 7 Posições]: " + ex.Message); }

                    //Data do Crédito
                    //114 a 119	dddmmaa(000000 = não enviado)
                    try
                    {
                        // Day, month and two-digit year are read from indices 113, 115 and 117,
                        // and the year is taken as 2000 plus those two digits; an invalid day or
                        // month makes the DateTime constructor throw.
                        this._dataCredito = new DateTime(int.Parse(linha.Substring(117, 2)) + 2000, int.Parse(linha.Substring(115, 2)), int.Parse(linha.Substring(113, 2)));
                    }
                    catch (Exception ex) { throw new Exception("Ocorreu um Erro na Leitura da Data de Crédito [Linha: " + this._seq.ToString() + " Coluna: 114 + 6 Posições]: " + ex.Message); }
                }
                else
                {
                    throw new Exception("Sistema Não Habilitado para Leitura de Arquivos de Retorno no Formato " + cnabModelo.ToString());
                }



            }
            catch (Exception Ex)
            {

                throw new Exception(Ex.Message);
            }

        }


    }
}
