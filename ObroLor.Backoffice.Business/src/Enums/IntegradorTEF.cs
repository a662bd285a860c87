/*
 * TEF integrator choice; its only member has value 1, so zero is undefined.
 */
using System.ComponentModel;

namespace ObroLor.Backoffice.Business.Enums
{
    public enum IntegradorTEF
    {
        [Description("Stone")] Stone = 1
    }
}
