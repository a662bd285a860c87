/*
 * Device kind, 1 for POS or 2 for mobile phone; zero has no member.
 */
using System.ComponentModel;

namespace ObroLor.Backoffice.Business.Enums
{
    public enum DispositivoTipo
    {
        [Description("POS")] POS = 1,
        [Description("Celular")] Celular = 2
    }
}
