using System.Collections.Generic;
using DevExpress.XtraReports.UI;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Web.Relatorios.Caixa
{
    public class RelCaixa : XtraReport
    {
        public RelCaixa(List<Caixas> dados, string titulo, string usuario, string filtro)
        {
        }
    }
}
