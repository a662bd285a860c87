/*
 * Defines the bank, bank check-digit, return-occurrence and file-layout codes as enums. It maps a
 * bank code string to its check digit and turns any of these enums into an array of ListItem for
 * web dropdowns. Dominios names which enum GetDominio should list, and BuscaConteudoDominio
 * resolves that name to the enum type.
 */
using System;
using System.Web.UI.WebControls;


namespace Utils.Classes.Cobranca
{
    public static class EnumCobranca
    {
        public enum BANCO
        {
            BANCO_DO_BRASIL = 001,
            BRADESCO = 237,
            ITAU = 341,
            SICOOB = 756,
            SICREDI = 748
        }
        public enum BANCODIGITO
        {            
            BRADESCO = 2,
            ITAU = 7,
            SICOOB = 0,
            /// <summary>
            /// The -1 is a marker, not a digit; Boleto turns it into "X".
            /// </summary>
            SICRED = -1
        }
        public enum RETORNO_OCORRENCIA
        {
            ENTRADA_CONFIRMADA = 02,
            ENTRADA_REJEITADA = 03,
            LIQUIDAÇÃO_NORMAL = 06,
            TÍTULO_PAGO_EM_CHEQUE = 16,
            LIQUIDACAO_TITULO_NAO_REGISTRADO = 17,
            INSTRUÇÃO_REJEITADA = 32,
            OUTRAS = 99
        }
        public enum CNAB
        {
            CNAB_400 = 400,
            CNAB_240 = 240
        }
        public enum Dominios
        {
            DomCNAB = 0,
            DomBANCO = 1,
            DomBANCODIGITO = 2,
            DomRETORNO_OCORRENCIA = 3,
        }

        /// <summary>
        /// Compares against the exact decimal text of each enum value, so "237" matches and "0237"
        /// does not. An unlisted code returns 0, which is the same number as SICOOB's digit.
        /// </summary>
        public static int GetBancoDigito(string codigo)
        {
            if (codigo == EnumCobranca.BANCO.BRADESCO.GetHashCode().ToString()) { return EnumCobranca.BANCODIGITO.BRADESCO.GetHashCode(); } else
            if (codigo == EnumCobranca.BANCO.SICOOB.GetHashCode().ToString()) { return EnumCobranca.BANCODIGITO.SICOOB.GetHashCode(); } else
            if (codigo == EnumCobranca.BANCO.ITAU.GetHashCode().ToString()) { return EnumCobranca.BANCODIGITO.ITAU.GetHashCode(); } else
            if (codigo == EnumCobranca.BANCO.SICREDI.GetHashCode().ToString()) { return EnumCobranca.BANCODIGITO.SICRED.GetHashCode(); } else
                return 0;
        }
        //Retorna o domínio em um combo
        public static ListItem[] GetDominio(EnumCobranca.Dominios dominio)
        {
            var tipoDominio = EnumCobranca.BuscaConteudoDominio(dominio);
            // Enum.GetValues sorts by unsigned value, so BANCODIGITO is listed as SICOOB,
            // BRADESCO, ITAU, with SICRED (-1) last.
            Array values = Enum.GetValues(tipoDominio);
            ListItem[] items = new ListItem[values.Length];
            for (int i = 0; i <= (values.Length - 1); i++)
            {
                var item = new ListItem();
                item.Value = ((int)values.GetValue(i)).ToString();
                // Each item's Value is the integer, e.g. "2". Its Text is the name with
                // underscores turned into spaces, e.g. "ENTRADA CONFIRMADA", and accented names
                // keep their accents.
                item.Text = Enum.GetName(tipoDominio, values.GetValue(i)).Replace('_', ' ');
                if (item.Text == "EmBranco") 
                { 
                    item.Text = "";
                    item.Value = "";
                }
                items.SetValue(item, i);
            }
            return items;
        }
        public static Type BuscaConteudoDominio(EnumCobranca.Dominios dominio)
        {
            switch (dominio)
            {
                case Dominios.DomCNAB:
                    return typeof(EnumCobranca.CNAB);
                case Dominios.DomBANCO:
                    return typeof(EnumCobranca.BANCO);
                case Dominios.DomBANCODIGITO:
                    return typeof(EnumCobranca.BANCODIGITO);
                // DomRETORNO_OCORRENCIA and any value outside Dominios both land here.
                default:
                    return typeof(EnumCobranca.RETORNO_OCORRENCIA);
            }
        }
    }

}
