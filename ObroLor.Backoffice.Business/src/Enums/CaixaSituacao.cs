/*
 * Cash session state, with 0 for open and 1 for closed; Description gives the labels.
 */
using System.ComponentModel;

namespace ObroLor.Backoffice.Business.Enums
{
    public enum CaixaSituacao
    {
        [Description("Aberto")]
        Aberto = 0,
        [Description("Fechado")]
        Fechado = 1
    }
}
