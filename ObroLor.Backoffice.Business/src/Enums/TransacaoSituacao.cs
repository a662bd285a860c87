using System.ComponentModel;

namespace ObroLor.Backoffice.Business.Enums
{
    /// <summary>
    /// Situação da venda de recarga. Só a confirmada chegou ao cartão; as outras podem ser reembolsadas.
    /// </summary>
    public enum TransacaoSituacao
    {
        [Description("Pendente")]
        Pendente = 0,
        [Description("Confirmada")]
        Confirmada = 1,
        [Description("Cancelada")]
        Cancelada = 2
    }
}
