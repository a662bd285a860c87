/*
 * Active or inactive flag stored as 0 or 1; Description gives its labels.
 */
using System.ComponentModel;

namespace ObroLor.Backoffice.Business.Enums
{
    public enum AtivoInativo
    {
        [Description("Inativo")] Inativo = 0,
        [Description("Ativo")] Ativo = 1
    }
}
