using System;

namespace ObroLor.Backoffice.Business.Dtos
{
    /// <summary>
    /// Um dispositivo no painel: última venda e vendas confirmadas do dia.
    /// </summary>
    public class DashboardDispositivoDto
    {
        public decimal Dispositivo_Id { get; set; }
        public string Descricao { get; set; }
        public string Serial { get; set; }
        public DateTime? UltimaTransacao { get; set; }
        public int Quantidade { get; set; }
        public decimal Valor { get; set; }
    }
}
