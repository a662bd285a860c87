/*
 * Sales channel held in TransacoesCT.Canal: 1 is POS, 2 the app, and zero is undefined.
 */
using System.ComponentModel;

namespace ObroLor.Backoffice.Business.Enums
{
    public enum Canal
    {
        [Description("POS")]
        POS_1 = 1,
        [Description("Aplicativo")]
        App_2 = 2
    }
}
