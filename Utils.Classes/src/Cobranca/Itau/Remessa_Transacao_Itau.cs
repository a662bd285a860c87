/*
 * Builds the transaction record of a CNAB 400 remittance for one bill as a single fixed-width
 * line. For CNAB_400, LoadStruct forces the record type to 1 and checks that the payer has a
 * street address and a CEP. It then sets the blank and zero filler fields itself, stores every
 * other argument, and passes the payer and guarantor texts through RemoverAcentos. Reading linha
 * runs WriteLine, which strips punctuation from document numbers, converts money to whole cents,
 * writes dates as ddMMyy and pads or cuts each field to its width. LoadStruct changes the struct
 * in place, so linha must be read from the same variable it was called on.
 */
using System;

namespace Utils.Classes.Cobranca.Itau
{
    /// <summary>
    /// The numbered property names follow the order in which WriteLine appends them, except that
    /// the discount date _28 is written just before the discount value _29.
    /// </summary>
    public struct Remessa_Transacao_Itau
    {
        public int _01identificacaoRegistro { get; set; } //1 – Identificação do Registro Transação = "1"
        public int _02tipoInscricaoEmpresa { get; set; } //Tipo de Inscrição da Empresa "01 – CPF", "02 – CNPJ"
        public string _03cpfcnpjEmpresa { get; set; }    //Nº de Inscrição da Empresa
        public string _04codigoAgencia { get; set; }              //4 digitos
        public int _05zeros { get; set; }   //2 c/ Brancos
        public string _06numeroContaCorrente { get; set; }       //5 Digitos
        public string _07digitoContaCorrente { get; set; }    //1 Caracter
        public string _08brancos { get; set; }      //4 c/ Branco
        public int _09codigoInstrucaoAlegacao { get; set; }      //inteiro 4 digits
        public string _10identificacaoTituloEmpresa { get; set; }     //25 Posições - Ver xls De Layout
        public string _11nossoNumero { get; set; }   //8 Digitos
        public decimal _12qtdeMoeda { get; set; }      //13 Digitos
        public string _13numeroCarteira { get; set; }     //3 Digitos
        public string _14brancos { get; set; }      //21 Brancos
        public string _15codigoCarteira { get; set; }    //Tabela 01 do Manual Itaú
        public int _16codigoOcorrencia { get; set; }    //Tabela 02 do Manual Itaú
        public string _17numeroDocumento { get; set; }     //10 Caracteres -  Identificação do Título na Empresa
        public DateTime _18dataVenctoTitulo { get; set; }//6 dígitos no formato “DDMMAA”
        public decimal _19valorTitulo { get; set; }    //13 Dígitos - vl sem masc.
        public string _20codigoBanco { get; set; }   //3 Dígitos - Código do Banco Cobrador
        public int _21codigoAgenciaCobradora { get; set; }    //Código Agência Cobradora - 5 Dígitos - 0 se Bradesco
        public string _22especieTitulo { get; set; }     //2 Caracteres
        public string _23aceite { get; set; }  //1 Caractere
        public DateTime _24dataEmissaoTitulo { get; set; } //6 dígitos no formato “DDMMAA”
        public string _25codInstrucao1 { get; set; }     //2 Dígitos - Tabela 03 Manual Itaú - Enviar sempre = 0
        public string _26codInstrucao2 { get; set; }     //2 Dígitos - Tabela 03 Manual Itaú - Enviar sempre = 0
        public decimal _27valorJurosDia { get; set; }    //13 Dígitos - vl sem masc.
        public DateTime _28dataLimiteDesconto { get; set; } //6 dígitos - “999999”
        public decimal _29valorDesconto { get; set; } //13 digitos
        public decimal _30valorIOF { get; set; }  //13 digitos
        public decimal _31valorAbatimento { get; set; } //13 digitos
        public int _32identificacaoTipoSacado { get; set; } //2 Digitos
        public string _33numInscricaoSacado { get; set; }   //CPF/CNPJ
        public string _34nomeSacado { get; set; }    //Nome do Sacado - 30 Digitos
        public string _35brancos { get; set; } //10 Brancos
        public string _36enderecoLogradouroSacado { get; set; } //40 digitos
        public string _37enderecoBairroSacado { get; set; } //12 Digitos
        public string _38enderecoCEPSacado { get; set; }   //8 Digitos
        public string _39enderecoCidadeSacado { get; set; }     //15 digitos
        public string _40enderecoUFSacado { get; set; }   //2 digitos
        public string _41nomeSacadorAvalista { get; set; }    //30 Digitos
        public string _42brancos { get; set; }//4 Digitos
        public DateTime _43dataMora { get; set; }   //6 Digitos
        public int _44prazos { get; set; } //2 digitos
        public string _45brancos { get; set; }     // 1 digitos
        public int _46numeroSequencialRegistro { get; set; } //6 digitos

        /// <summary>
        /// Only CNAB_400 has a layout; for any other value LoadStruct skips its checks and linha is
        /// an empty string.
        /// </summary>
        public EnumCobranca.CNAB cnab { get; set; }
        /// <summary>
        /// Rebuilt from the current fields on each read.
        /// </summary>
        public string linha
        {
            get
            {
                return WriteLine();
            }
        }

        /// <summary>
        /// Arguments are copied one-to-one into the numbered properties. Only identificacaoRegistro
        /// is overridden, and only for CNAB_400. The six filler fields _05, _08, _14, _35, _42 and
        /// _45 are set here rather than passed in.
        /// </summary>
        public void LoadStruct(EnumCobranca.CNAB cnabModelo,
            int identificacaoRegistro, //1 – Identificação do Registro Transação = "1"
            int tipoInscricaoEmpresa, //Tipo de Inscrição da Empresa "01 – CPF", "02 – CNPJ"
            string cpfcnpjEmpresa,    //Nº de Inscrição da Empresa
            string codigoAgencia,              //4 digitos
            string numeroContaCorrente,       //5 Digitos
            string digitoContaCorrente,    //1 Caracter
            int codigoInstrucaoAlegacao,      //inteiro 4 digits
            string identificacaoTituloEmpresa,     //25 Posições - Ver xls De Layout
            string nossoNumero,   //8 Digitos
            decimal qtdeMoeda,      //13 Digitos
            string numeroCarteira,     //3 Digitos
            string codigoCarteira,    //Tabela 01 do Manual Itaú
            int codigoOcorrencia,    //Tabela 02 do Manual Itaú
            string numeroDocumento,     //10 Caracteres -  Identificação do Título na Empresa
            DateTime dataVenctoTitulo,//6 dígitos no formato “DDMMAA”
            decimal valorTitulo,    //13 Dígitos - vl sem masc.
            string codigoBanco,   //3 Dígitos - Código do Banco Cobrador
            int codigoAgenciaCobradora,    //Código Agência Cobradora - 5 Dígitos - 0 se Itau
            string especieTitulo,     //2 Caracteres
            string aceite,  //1 Caractere
            DateTime dataEmissaoTitulo, //6 dígitos no formato “DDMMAA”
            string codInstrucao1,     //2 Dígitos - Tabela 03 Manual Itaú - Enviar sempre = 0
            string codInstrucao2,     //2 Dígitos - Tabela 03 Manual Itaú - Enviar sempre = 0
            decimal valorJurosDia,    //13 Dígitos - vl sem masc.
            DateTime dataLimiteDesconto, //6 dígitos - “999999”
            decimal valorDesconto, //13 digitos
            decimal valorIOF, //13 digitos
            decimal valorAbatimento, //13 digitos
            int identificacaoTipoSacado, //2 Digitos
            string numInscricaoSacado,   //CPF/CNPJ
            string nomeSacado,    //Nome do Sacado - 30 Digitos
            string enderecoLogradouroSacado, //40 digitos
            string enderecoBairroSacado, //12 Digitos
            string enderecoCEPSacado,   //8 Digitos
            string enderecoCidadeSacado,     //15 digitos
            string enderecoUFSacado,   //2 digitos
            string nomeSacadorAvalista,    //30 Digitos
            DateTime dataMora,   //6 Digitos
            int prazos, //2 digitos
            int numeroSequencialRegistro //6 digitos
            )
        {
            // A validation failure throws before any property is assigned, so the struct keeps its
            // previous contents.
            try
            {
                if (cnabModelo == EnumCobranca.CNAB.CNAB_400)
                {
                    //Identificação do Registro = "1"
                    identificacaoRegistro = 1;

                    //Validações
                    if (enderecoLogradouroSacado == null || enderecoLogradouroSacado.Equals(String.Empty))
                        throw new Exception("O Sacado [ " + nomeSacado + "] não possui nenhum endereço relacionado!");

                    // Both checks reject only null or empty text; the length and format of the
                    // address and CEP are handled later by the pad and cut in WriteLine.
                    if (enderecoCEPSacado == null || enderecoCEPSacado.Equals(String.Empty))
                        throw new Exception("O Sacado [ " + nomeSacado + "] não possui nenhum CEP relacionado!");
                }

                this.cnab = cnabModelo;
                this._01identificacaoRegistro = identificacaoRegistro;
                this._02tipoInscricaoEmpresa = tipoInscricaoEmpresa;
                this._03cpfcnpjEmpresa = cpfcnpjEmpresa;
                this._04codigoAgencia = codigoAgencia;
                this._05zeros = 0;
                this._06numeroContaCorrente = numeroContaCorrente;
                this._07digitoContaCorrente = digitoContaCorrente;
                this._08brancos = string.Empty;
                this._09codigoInstrucaoAlegacao = codigoInstrucaoAlegacao;
                this._10identificacaoTituloEmpresa = identificacaoTituloEmpresa;
                this._11nossoNumero = nossoNumero;
                this._12qtdeMoeda = qtdeMoeda;
                this._13numeroCarteira = numeroCarteira;
                this._14brancos = string.Empty;
                this._15codigoCarteira = codigoCarteira;
                this._16codigoOcorrencia = codigoOcorrencia;
                this._17numeroDocumento = numeroDocumento;
                this._18dataVenctoTitulo = dataVenctoTitulo;
                this._19valorTitulo = valorTitulo;
                this._20codigoBanco = codigoBanco;
                this._21codigoAgenciaCobradora = codigoAgenciaCobradora;
                this._22especieTitulo = especieTitulo;
                this._23aceite = aceite;
                this._24dataEmissaoTitulo = dataEmissaoTitulo;
                this._25codInstrucao1 = codInstrucao1;
                this._26codInstrucao2 = codInstrucao2;
                this._27valorJurosDia = valorJurosDia;
                this._28dataLimiteDesconto = dataLimiteDesconto;
                this._29valorDesconto = valorDesconto;
                this._30valorIOF = valorIOF;
                this._31valorAbatimento = valorAbatimento;
                this._32identificacaoTipoSacado = identificacaoTipoSacado;
                this._33numInscricaoSacado = numInscricaoSacado;
                // Payer, street, district, city and guarantor texts go through RemoverAcentos here
                // and again in WriteLine; document numbers, CEP and UF are stored as given.
                this._34nomeSacado = Utils.Classes.Utilitarios.RemoverAcentos(nomeSacado);
                this._35brancos = String.Empty;
                this._36enderecoLogradouroSacado = Utils.Classes.Utilitarios.RemoverAcentos(enderecoLogradouroSacado);
                this._37enderecoBairroSacado = Utils.Classes.Utilitarios.RemoverAcentos(enderecoBairroSacado);
                this._38enderecoCEPSacado = enderecoCEPSacado;
                this._39enderecoCidadeSacado = Utils.Classes.Utilitarios.RemoverAcentos(enderecoCidadeSacado);
                this._40enderecoUFSacado = enderecoUFSacado;
                this._41nomeSacadorAvalista = Utils.Classes.Utilitarios.RemoverAcentos(nomeSacadorAvalista);
                this._42brancos = string.Empty;
                this._43dataMora = dataMora;
                this._44prazos = prazos;
                this._45brancos = string.Empty;
                this._46numeroSequencialRegistro = numeroSequencialRegistro;



            }
            catch (Exception Ex)
            {

                // Rethrown as a plain Exception with only the message, so the address and CEP
                // messages above reach the caller unchanged.
                throw new Exception(Ex.Message);
            }


        }

        /// <summary>
        /// Each Append writes one layout field. PadLeft with '0' right-aligns numeric fields and
        /// PadRight with ' ' left-aligns text fields, and the extra Substring calls cut over-long
        /// values so that later fields keep their positions. Fields with no cut, such as
        /// nossoNumero, codigoCarteira or aceite, make the line longer if they are given longer
        /// values.
        /// </summary>
        private string WriteLine()
        {
            try
            {
                System.Text.StringBuilder SB = new System.Text.StringBuilder();

                if (cnab == EnumCobranca.CNAB.CNAB_400)
                {
                    // The record type is appended unpadded; for CNAB_400 it is the single digit 1.
                    SB.Append(this._01identificacaoRegistro);
                    // Example: a tipoInscricaoEmpresa of 2 is written as 02.
                    SB.Append(this._02tipoInscricaoEmpresa.ToString().PadLeft(2, '0'));
                    // The separators '.', '-' and '/' are removed, then the digits are zero-padded
                    // to 14 and the first 14 are kept; 1.234/5-6 becomes 123456 and then
                    // 00000000123456.
                    SB.Append(this._03cpfcnpjEmpresa.Replace(".", "").Replace("-", "").Replace("/", "").PadLeft(14, '0').Substring(0, 14));
                    SB.Append(this._04codigoAgencia.ToString().PadLeft(4, '0'));
                    SB.Append(this._05zeros.ToString().PadLeft(2, '0'));
                    SB.Append(this._06numeroContaCorrente.ToString().PadLeft(5, '0'));
                    SB.Append(this._07digitoContaCorrente.ToString());
                    SB.Append(this._08brancos.PadRight(4, ' '));
                    // Example: an instruction code of 0 is written as 0000.
                    SB.Append(this._09codigoInstrucaoAlegacao.ToString().PadLeft(4, '0'));
                    // Padded to 25 but not cut, so only values of up to 25 characters keep later
                    // fields in place.
                    SB.Append(this._10identificacaoTituloEmpresa.PadRight(25, ' '));
                    SB.Append(this._11nossoNumero.PadLeft(8, '0'));
                    // Written with decimal.ToString() as it stands, not scaled to cents like the
                    // money fields below. A zero with no decimals gives thirteen zeros, and any
                    // fraction is written with the current culture's decimal separator.
                    SB.Append(this._12qtdeMoeda.ToString().PadLeft(13, '0'));
                    SB.Append(this._13numeroCarteira.ToString().PadLeft(3, '0'));
                    SB.Append(this._14brancos.ToString().PadRight(21, ' '));
                    // Appended with no padding, so its width is whatever the caller passes.
                    SB.Append(this._15codigoCarteira);
                    SB.Append(this._16codigoOcorrencia.ToString().PadLeft(2, '0'));
                    // Cut to 10 after padding, so a longer document number loses its tail.
                    SB.Append(this._17numeroDocumento.ToUpper().PadRight(10, ' ').Substring(0, 10));
                    // Dates in this record are written as day, month and two-digit year.
                    SB.Append(this._18dataVenctoTitulo.ToString("ddMMyy"));
                    // The value is given in units and written in cents. For example, 150.75
                    // becomes 15075, which is then padded to 0000000015075. Convert.ToInt64 rounds
                    // any fraction past the cents.
                    SB.Append(Convert.ToInt64(this._19valorTitulo * 100).ToString().PadLeft(13, '0'));
                    SB.Append(this._20codigoBanco.ToString().PadLeft(3, '0'));
                    SB.Append(this._21codigoAgenciaCobradora.ToString().PadLeft(5, '0'));
                    SB.Append(this._22especieTitulo.ToUpper().PadRight(2, ' '));
                    SB.Append(this._23aceite.ToUpper());
                    SB.Append(this._24dataEmissaoTitulo.ToString("ddMMyy"));
                    SB.Append(this._25codInstrucao1.PadLeft(2, '0'));
                    SB.Append(this._26codInstrucao2.PadLeft(2, '0'));
                    // Uses the same scale to cents as the bill value, but converts through Int32:
                    // a daily interest of 1.234 becomes 123.4, which rounds to 123 and is written
                    // as 0000000000123.
                    SB.Append(Convert.ToInt32(this._27valorJurosDia * 100).ToString().PadLeft(13, '0'));
                    // The discount limit date goes with a discount; with none it is six zeros.
                    SB.Append(this._29valorDesconto > 0 ? this._28dataLimiteDesconto.ToString("ddMMyy") : "000000");
                    // Discount, IOF and rebate follow the same scale by 100 and zero-pad to 13 as
                    // the interest field.
                    SB.Append(Convert.ToInt32(this._29valorDesconto * 100).ToString().PadLeft(13, '0'));
                    SB.Append(Convert.ToInt32(this._30valorIOF * 100).ToString().PadLeft(13, '0'));
                    SB.Append(Convert.ToInt32(this._31valorAbatimento * 100).ToString().PadLeft(13, '0'));
                    SB.Append(this._32identificacaoTipoSacado.ToString().PadLeft(2, '0'));
                    // The payer's CPF or CNPJ gets the same separator removal and 14-digit pad and
                    // cut as the company's number.
                    SB.Append(this._33numInscricaoSacado.Replace(".", "").Replace("-", "").Replace("/", "").PadLeft(14, '0').Substring(0, 14));
                    // Padding and then cutting makes each text field exactly its width; a
                    // 35-character name keeps only its first 30 characters.
                    SB.Append(Utils.Classes.Utilitarios.RemoverAcentos(this._34nomeSacado).ToUpper().PadRight(30, ' ').Substring(0, 30));
                    // Filler fields are empty strings widened to spaces here: 10 here, then 4 and
                    // 1 further down.
                    SB.Append(this._35brancos.PadRight(10, ' '));
                    SB.Append(Utils.Classes.Utilitarios.RemoverAcentos(this._36enderecoLogradouroSacado).ToUpper().PadRight(40, ' ').Substring(0, 40));
                    SB.Append(Utils.Classes.Utilitarios.RemoverAcentos(this._37enderecoBairroSacado).ToUpper().PadRight(12, ' ').Substring(0, 12));
                    // The dot and the hyphen are removed, so a CEP of 01.310-100 becomes 01310100.
                    SB.Append(this._38enderecoCEPSacado.Replace(".", "").Replace("-", "").PadLeft(8, '0').Substring(0, 8));
                    SB.Append(Utils.Classes.Utilitarios.RemoverAcentos(this._39enderecoCidadeSacado).ToUpper().PadRight(15, ' ').Substring(0, 15));
                    // The state code is padded but not cut, so it must be at most 2 characters to
                    // keep the record aligned.
                    SB.Append(this._40enderecoUFSacado.ToUpper().PadRight(2, ' '));
                    SB.Append(Utils.Classes.Utilitarios.RemoverAcentos(this._41nomeSacadorAvalista).ToUpper().PadRight(30, ' ').Substring(0, 30));
                    SB.Append(this._42brancos.PadRight(4, ' '));
                    // Unlike the discount date, this date is always formatted; a default DateTime
                    // is written as 010101.
                    SB.Append(this._43dataMora.ToString("ddMMyy"));
                    SB.Append(this._44prazos.ToString().PadLeft(2, '0'));
                    SB.Append(this._45brancos.ToString().PadRight(1, ' '));
                    // Zero-padded to 6; a value above 999999 makes the line longer.
                    SB.Append(this._46numeroSequencialRegistro.ToString().PadLeft(6, '0'));
                }
                return SB.ToString();
            }
            catch (Exception Ex)
            {

                // Rethrown as a plain Exception with only the message of whatever failed, such as
                // a null text field.
                throw new Exception(Ex.Message);
            }
        }
    }
}
