using System.Collections.Generic;
using DevExpress.XtraReports.UI;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Web.Relatorios.Caixa.Titulo
{
    public class RelCaixaTitulo : XtraReport
    {
        public RelCaixaTitulo(List<CaixasTitulos> dados, string titulo, string usuario, string filtro)
        {
        }
    }
}
