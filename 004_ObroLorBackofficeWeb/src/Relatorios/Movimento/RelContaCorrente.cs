using System.Collections.Generic;
using DevExpress.XtraReports.UI;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Web.Relatorios.Movimento
{
    public class RelContaCorrente : XtraReport
    {
        public RelContaCorrente(List<AgenteContaCorrente> dados, string titulo, string usuario, string filtro)
        {
        }
    }
}
