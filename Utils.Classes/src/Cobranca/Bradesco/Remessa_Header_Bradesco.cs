/*
 * Builds the header record of a CNAB 400 remittance file as one fixed-width text line. A caller
 * fills the struct with LoadStruct, which for CNAB_400 forces the constant fields and checks the
 * lengths of the company and bank texts. The caller then reads linha, which runs WriteLine to
 * format the stored fields in layout order. LoadStruct changes the struct in place, so it must be
 * called on the same variable that linha is later read from, not on a copy.
 */
using System;
using System.Text;

namespace Utils.Classes.Cobranca.Bradesco
{
    public struct Remessa_Header_Bradesco
    {
        /// <summary>
        /// This field and the next are appended as plain integers with no padding; LoadStruct sets
        /// them to 0 and 1 for CNAB_400, so each takes one character.
        /// </summary>
        public int _01identificacaoRegistro { get; set; }
        public int _02identificacaoArquivoRemessa { get; set; }
        public string _03literalRemessa { get; set; }
        public string _04codigoServico { get; set; }
        public string _05literalServico { get; set; }
        /// <summary>
        /// Zero-padded on the left to 20 characters when written; LoadStruct rejects longer values
        /// for CNAB_400, so the field keeps its width.
        /// </summary>
        public string _06codigoEmpresa { get; set; }
        public string _07nomeEmpresa { get; set; }
        /// <summary>
        /// Appended without padding, so the record reaches its full width only when this holds
        /// three characters.
        /// </summary>
        public string _08codBanco { get; set; }
        public string _09nomeBancoExtenso { get; set; }
        /// <summary>
        /// Only day, month and two-digit year are written; the time part is ignored.
        /// </summary>
        public DateTime _10dataGravacaoArq { get; set; }
        /// <summary>
        /// Both blank fields are stored empty and only widened to spaces when written, to 8 here
        /// and to 277 for _14branco.
        /// </summary>
        public string _11branco { get; set; }
        public string _12identificacaoSistema { get; set; }
        /// <summary>
        /// Zero-padded to 7 digits; a value with more digits makes the line longer.
        /// </summary>
        public int _13sequencialRemessa { get; set; }
        public string _14branco { get; set; }
        public int _15numeroSeqRegistro { get; set; }

        /// <summary>
        /// Selects the layout. Only CNAB_400 has one, and any other value makes linha an empty
        /// string.
        /// </summary>
        public EnumCobranca.CNAB cnab { get; set; }
        /// <summary>
        /// Rebuilt from the current field values on every read, so a field changed after LoadStruct
        /// shows up in the next line produced.
        /// </summary>
        public string linha
        {
            get
            {
                return WriteLine();
            }
        }

        /// <summary>
        /// Carrega a Estrutura do Header de Arquivo de Remessa
        /// </summary>
        /// <param name="cnabModelo">Tipo do Arquivo CNAB</param>
        /// <param name="identificacaoRegistro">Identificação do Registro Header = "0"</param>
        /// <param name="identificacaoArquivoRemessa">Identificação do Arquivo Remessa = "1"</param>
        /// <param name="literalRemessa">Literal Remessa= "REMESSA"</param>
        /// <param name="codigoServico">Código do Serviço = "01"</param>
        /// <param name="literalServico">Literal do Serviço= "COBRANCA"</param>
        /// <param name="codigoEmpresa">Código da Empresa junto ao Banco</param>
        /// <param name="nomeEmpresa">Nome da Empresa</param>
        /// <param name="codBanco">Código do Banco na Câmara de Compensação</param>
        /// <param name="nomeBancoExtenso">Nome do Banco por extenso</param>
        /// <param name="dataGravacaoArq">Data Gravação do Arquivo</param>
        /// <param name="identificacaoSistema">Identificação do Sistema= "MX"</param>
        /// <param name="sequencialRemessa">Sequêncial de Remessa</param>
        /// <param name="numeroSeqRegistro">Sequêncial do Registro (Linha)</param>
        public void LoadStruct(
            EnumCobranca.CNAB cnabModelo,
            int identificacaoRegistro,
            int identificacaoArquivoRemessa,
            string literalRemessa,
            string codigoServico,
            string literalServico,
            string codigoEmpresa,
            string nomeEmpresa,
            string codBanco,
            string nomeBancoExtenso,
            DateTime dataGravacaoArq,
            string identificacaoSistema,
            int sequencialRemessa,
            int numeroSeqRegistro
            )
        {


            // For CNAB_400, the values passed for the fixed fields are ignored and replaced, and
            // the four caller-supplied texts are length-checked; for any other model nothing is
            // forced or checked and every value is stored as given.
            if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
            {
                //Identificação do Registro = "0"
                identificacaoRegistro = 0;
                identificacaoArquivoRemessa = 1;
                literalRemessa = "REMESSA";
                codigoServico = "01";
                literalServico = "COBRANCA";
                identificacaoSistema = "MX";

                //Validações
                if (codigoEmpresa == null || codigoEmpresa.Equals(String.Empty) || codigoEmpresa.Length > 20)
                    throw new Exception("O valor da Propriedade [codigoEmpresa] deve conter entre 1 e 20 digítos !");

                // Names over 30 characters are rejected here, and WriteLine also pads and cuts the
                // name, so the field is always exactly 30 characters wide.
                if (nomeEmpresa == null || nomeEmpresa.Equals(String.Empty) || nomeEmpresa.Length > 30)
                    throw new Exception("O valor da Propriedade [nomeEmpresa] deve conter entre 1 e 30 digítos !");

                // Only presence and length are checked: null, empty or more than 3 characters
                // throws.
                if (codBanco == null || codBanco.Equals(String.Empty) || codBanco.Length > 3)
                    throw new Exception("O valor da Propriedade [codBanco] deve conter entre 1 e 3 digítos inteiros !");

                // The limit of 15 matters because WriteLine pads this field to 15 but does not cut
                // it.
                if (nomeBancoExtenso == null || nomeBancoExtenso.Equals(String.Empty) || nomeBancoExtenso.Length > 15)
                    throw new Exception("O valor da Propriedade [nomeBancoExtenso] deve conter entre 1 e 15 digítos !");
            }

            // Every check has already passed by this point, so a failed check throws before any
            // field is assigned and leaves the struct as it was.
            this.cnab = cnabModelo;
            this._01identificacaoRegistro = identificacaoRegistro;
            this._02identificacaoArquivoRemessa = identificacaoArquivoRemessa;
            this._03literalRemessa = literalRemessa;
            this._04codigoServico = codigoServico;
            this._05literalServico = literalServico;
            this._06codigoEmpresa = codigoEmpresa;
            // Both names pass through Utilitarios.RemoverAcentos before they are stored; the other
            // texts are stored unchanged.
            this._07nomeEmpresa = Utils.Classes.Utilitarios.RemoverAcentos(nomeEmpresa);
            this._08codBanco = codBanco;
            this._09nomeBancoExtenso = Utils.Classes.Utilitarios.RemoverAcentos(nomeBancoExtenso);
            this._10dataGravacaoArq = dataGravacaoArq;
            this._11branco = String.Empty;
            this._12identificacaoSistema = identificacaoSistema;
            this._13sequencialRemessa = sequencialRemessa;
            this._14branco = String.Empty;
            this._15numeroSeqRegistro = numeroSeqRegistro;




        }

        /// <summary>
        /// Concatenates the fields in layout order. With a 3-character codBanco and sequence
        /// numbers that fit their widths, the pieces are 1+1+7+2+15+20+30+3+15+6+8+2+7+277+6 = 400
        /// characters.
        /// </summary>
        private string WriteLine()
        {
            try
            {
                StringBuilder SB = new StringBuilder();

                if (cnab == EnumCobranca.CNAB.CNAB_400)
                {
                    SB.Append(this._01identificacaoRegistro);
                    SB.Append(this._02identificacaoArquivoRemessa);
                    // ToUpper needs non-null text; for CNAB_400 LoadStruct guarantees this by
                    // forcing the literal, service and system values.
                    SB.Append(this._03literalRemessa.ToUpper());
                    SB.Append(this._04codigoServico.ToUpper());
                    SB.Append(this._05literalServico.ToUpper().PadRight(15, ' '));
                    // Example: a company code of 12345 is written as fifteen zeros followed by
                    // 12345.
                    SB.Append(this._06codigoEmpresa.PadLeft(20, '0'));
                    // Padding and then cutting fixes the width at 30: a shorter name gets trailing
                    // spaces and a longer one loses its tail.
                    SB.Append(this._07nomeEmpresa.ToUpper().PadRight(30, ' ').Substring(0, 30));
                    SB.Append(this._08codBanco);
                    SB.Append(this._09nomeBancoExtenso.ToUpper().PadRight(15, ' '));
                    SB.Append(this._10dataGravacaoArq.ToString("ddMMyy"));
                    SB.Append(this._11branco.PadRight(8, ' '));
                    SB.Append(this._12identificacaoSistema.ToUpper());
                    SB.Append(this._13sequencialRemessa.ToString().PadLeft(7, '0'));
                    // These 277 spaces fill the record up to the final 6-digit sequence field.
                    SB.Append(this._14branco.PadRight(277, ' '));
                    SB.Append(this._15numeroSeqRegistro.ToString().PadLeft(6, '0'));
                }
                return SB.ToString();
            }
            catch (Exception Ex)
            {
                // Any failure is rethrown as a plain Exception that carries only the original
                // message, so callers see the same exception type whatever the cause.
                throw new Exception(Ex.Message);
            }

        }
    }
}
