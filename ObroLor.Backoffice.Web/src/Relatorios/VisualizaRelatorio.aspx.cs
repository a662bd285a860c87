/*
 * Shows a report that earlier pages chose through the session. The report key, data list and
 * filter text are read from session entries. The matching report class is built with a title and
 * the user's name, and the document viewer opens it. The toolbar's back item returns to the page
 * named in the query string.
 */
using System;
using System.Collections.Generic;
using DevExpress.Web;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Web;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Web.Relatorios.Caixa;
using ObroLor.Backoffice.Web.Relatorios.Caixa.Titulo;
using ObroLor.Backoffice.Web.Relatorios.Conciliacao;
using ObroLor.Backoffice.Web.Relatorios.Movimento;
using ObroLor.Backoffice.Web.Relatorios.Transacao;
using Utils.Classes;

namespace ObroLor.Backoffice.Web.Relatorios
{
    public class VisualizaRelatorio : ConsultaBase
    {
        protected ASPxMenu PageToolbar;
        protected ASPxFormLayout ASPxFormLayout1;
        protected ASPxWebDocumentViewer DV;

        private void CreateReportByName(string reportName)
        {
            // Each case casts the stored data to the list type its report expects. Data stored for
            // a different report throws InvalidCastException, and a missing filter entry throws on
            // ToString. An unknown key opens no report.
            switch (reportName)
            {
                case "REL_TRANSACAO_CT":                    
                    // Each report gets its data list, a fixed title, the logged-in user's name and
                    // the filter text.
                    var relTransacao = new RelTransacaoCT((List<TransacoesCT>)Session["XTRAREPORTS_DS"], 
                        "Recargas de Transporte", 
                    NomeUsuarioLogado, Session["XTRAREPORTS_FILTRO"].ToString());

                    DV.OpenReport(relTransacao);

                    break;

                case "REL_CAIXA":

                    var relCaixa = new RelCaixa((List<Caixas>)Session["XTRAREPORTS_DS"],
                        "Sessões de Caixas",
                               NomeUsuarioLogado, Session["XTRAREPORTS_FILTRO"].ToString());

                    DV.OpenReport(relCaixa);

                    break;
                case "REL_CAIXA_TITULO":

                    var relCaixaTitulo = new RelCaixaTitulo((List<CaixasTitulos>)Session["XTRAREPORTS_DS"],
                        "Títulos/Boletos de Caixas",
                               NomeUsuarioLogado, Session["XTRAREPORTS_FILTRO"].ToString());

                    DV.OpenReport(relCaixaTitulo);

                    break;
                case "REL_CONTA_CORRENTE":

                    var relContaCorrente = new RelContaCorrente((List<AgenteContaCorrente>)Session["XTRAREPORTS_DS"],
                        "Conta Corrente do Agente",
                               NomeUsuarioLogado, Session["XTRAREPORTS_FILTRO"].ToString());

                    DV.OpenReport(relContaCorrente);

                    break;
                case "REL_CONCILIACAO":

                    var relConciliacao = new RelConciliacao((List<Conciliacoes>)Session["XTRAREPORTS_DS"],
                        "Conciliação de Pagamentos",
                               NomeUsuarioLogado, Session["XTRAREPORTS_FILTRO"].ToString());

                    DV.OpenReport(relConciliacao);

                    break;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, so the report is rebuilt and reopened
            // each time.
            if (Session["XTRAREPORTS_CLASSE"] != null)
            {
                string RPTName = (string)Session["XTRAREPORTS_CLASSE"];

                // An empty key is ignored without a message; only a missing key raises the alert.
                if (!String.IsNullOrEmpty(RPTName))
                {
                    CreateReportByName(RPTName);
                }
            }
            else
            {
                Utilitarios.Alerta(Page, "A Variavel de Sessão XTRAREPORTS_CLASSE não foi criada ! . Informe ao Administrador do Sistema.");
            }
        }

        protected void PageToolbar_ItemClick(object source, MenuItemEventArgs e)
        {
            // Only the item named Voltar does anything; other items are ignored here.
            if (e.Item.Name == "Voltar")
            {
                // When the origin passed an Id, it is handed to Redirecionar so the return URL
                // carries it again. For example, Id=7 in this page's query string is added back to
                // the UrlOrigem target.
                if (Request.QueryString["Id"] != null)
                {
                    Response.Redirect(Utilitarios.Redirecionar(Request.QueryString["UrlOrigem"], AcoesPagina.Listar, "Id", Request.QueryString["Id"]));
                }
                else
                {
                    Response.Redirect(Utilitarios.Redirecionar(Request.QueryString["UrlOrigem"], AcoesPagina.Listar));
                }
            }
        }
    }
}
