/*
 * Payment means of a sale, numbered 0 to 3 and typed directly on TransacoesCT.MeioPagamento;
 * Description gives the label for each.
 */
using System.ComponentModel;

namespace ObroLor.Backoffice.Business.Enums
{
    public enum MeioPagamento
    {
        [Description("PIX")]
        PIX_0 = 0,
        [Description("TEF Visa")]
        TEF_1_Visa = 1,
        [Description("TEF Master")]
        TEF_2_Master = 2,
        [Description("Dinheiro")]
        Dinheiro_3 = 3
    }
}
