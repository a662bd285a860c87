/*
 * Builds the trailer record of a CNAB 400 remittance file. LoadStruct stores the record type and
 * the sequence number, forcing the type to 9 for CNAB_400, and linha formats them through
 * WriteLine as one fixed-width line.
 */
using System;
using System.Text;

namespace Utils.Classes.Cobranca.Bradesco
{
    public struct Remessa_Trailler_Bradesco
    {
        public int _01identificacaoRegistro { get; set; }
        public int _02numeroSequencialRegistro { get; set; }

        public EnumCobranca.CNAB cnab { get; set; }
        public string linha
        {
            get
            {
                return WriteLine();
            }
        }

        public void LoadStruct(
            EnumCobranca.CNAB cnabModelo,
            int identificacaoRegistro,
            int numeroSequencialRegistro
            )
        {

            if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
            {
                //Identificação do Registro = "9"
                identificacaoRegistro = 9;
            }
            this.cnab = cnabModelo;
            this._01identificacaoRegistro = identificacaoRegistro;
            this._02numeroSequencialRegistro = numeroSequencialRegistro;
        }
        /// <summary>
        /// For CNAB_400, the single-digit type, 393 spaces and the zero-padded 6-digit sequence
        /// give 1 + 393 + 6 = 400 characters; for other models the line is empty.
        /// </summary>
        private string WriteLine()
        {
            try
            {
                StringBuilder SB = new StringBuilder();
                if (cnab == EnumCobranca.CNAB.CNAB_400)
                {
                    SB.Append(this._01identificacaoRegistro);
                    SB.Append(string.Empty.PadRight(393, ' '));
                    SB.Append(this._02numeroSequencialRegistro.ToString().PadLeft(6, '0'));
                }
                return SB.ToString();
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }

        }
    }
}
