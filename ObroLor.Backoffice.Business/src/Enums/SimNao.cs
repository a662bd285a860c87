/*
 * Yes or no as 0 and 1, used by TransacoesCT.Reembolso and by the paid and overdue filters.
 */
using System.ComponentModel;

namespace ObroLor.Backoffice.Business.Enums
{
    public enum SimNao
    {
        [Description("Não")] Nao = 0,
        [Description("Sim")] Sim = 1
    }
}
