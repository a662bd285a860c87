using System.Collections.Generic;
using System.Linq;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Web.Relatorios.Movimento
{
    public class RelContaCorrente : RelatorioBase
    {
        /// <summary>
        /// A primeira linha é o saldo anterior; o saldo final é o da última linha.
        /// </summary>
        public RelContaCorrente(List<AgenteContaCorrente> dados, string titulo, string usuario, string filtro) : base(dados, titulo, usuario, filtro)
        {
            Coluna("Data", "DataMov", "{0:dd/MM/yyyy HH:mm}");
            Coluna("Histórico", "Historico");
            Coluna("Valor", "Valor", "{0:c}");
            Coluna("Saldo", "Saldo", "{0:c}");
            Total("Total", dados.Sum(t => t.Valor));
            Total("Saldo final", dados.Last().Saldo);
        }
    }
}
