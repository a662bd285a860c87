/*
 * Payment type, with 0 for PIX, 1 for TEF credit and 2 for TEF debit; values 1 and 2 mean
 * different things in MeioPagamento.
 */
using System.ComponentModel;

namespace ObroLor.Backoffice.Business.Enums
{
    public enum TipoPagamento
    {
        [Description("PIX")]
        PIX = 0,
        [Description("TEF Crédito")]
        Tef = 1,
        [Description("TEF Débito")]
        TefDebito = 2
    }
}
