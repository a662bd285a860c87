/*
 * Card brands numbered 1 to 4 with no zero member, so default(Bandeira) is undefined; Description
 * holds upper-case names.
 */
using System.ComponentModel;

namespace ObroLor.Backoffice.Business.Enums
{
    public enum Bandeira
    {
        [Description("VISA")]
        Visa = 1,
        [Description("MASTERCARD")]
        MasterCard = 2,
        [Description("ELO")]
        Elo = 3,
        [Description("AMEX")]
        Amex = 4
    }
}
