using System.Collections.Generic;
using DevExpress.XtraReports.UI;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Web.Relatorios.Transacao
{
    public class RelTransacaoCT : XtraReport
    {
        public RelTransacaoCT(List<TransacoesCT> dados, string titulo, string usuario, string filtro)
        {
        }
    }
}
