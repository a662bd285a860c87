using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Web.Relatorios.Transacao
{
    /// <summary>
    /// Uma linha por cartão recarregado, com as colunas da consulta de transações. PIX e crédito são
    /// da venda e se repetem em cada cartão, então os seus totais somam cada venda uma vez.
    /// </summary>
    public class RelTransacaoCT : XtraReport
    {
        public RelTransacaoCT(List<TransacoesCT> dados, string titulo, string usuario, string filtro)
        {
            var vendas = dados.GroupBy(t => t.Transacao_Id).Select(g => g.First()).ToList();

            DisplayName = titulo;
            DataSource = dados;
            Parameters.Add(new Parameter { Name = "Usuario", Description = "Usuário", Value = usuario });
            Parameters.Add(new Parameter { Name = "Filtro", Description = "Filtros", Value = filtro });
            Parameters.Add(new Parameter { Name = "TotalValor", Description = "Total", Value = dados.Sum(t => t.Valor).ToString("c") });
            Parameters.Add(new Parameter { Name = "TotalPix", Description = "Total PIX", Value = vendas.Sum(t => t.ValPix).ToString("c") });
            Parameters.Add(new Parameter { Name = "TotalCred", Description = "Total Crédito", Value = vendas.Sum(t => t.ValCred).ToString("c") });

            var cabecalho = new PageHeaderBand();
            var detalhe = new DetailBand();
            var colunas = new[]
            {
                new[] { "Transação", "Transacao_Id", null }, new[] { "Data", "DataTransacao", "{0:dd/MM/yyyy HH:mm:ss}" },
                new[] { "Canal", "Canal", null }, new[] { "Tipo de Agente", "AgenteTipo", null }, new[] { "Agente", "Agente", null },
                new[] { "Usuário", "Usuario", null }, new[] { "Dispositivo", "Dispositivo", null },
                new[] { "Meio de Pagamento", "MeioPagamento", null }, new[] { "Cartão", "NumeroCT", null },
                new[] { "Valor", "Valor", "{0:c}" }, new[] { "Valor PIX", "ValPix", "{0:c}" }, new[] { "Valor Crédito", "ValCred", "{0:c}" },
                new[] { "Situação", "Situacao", null }, new[] { "Reembolso", "Reembolso", null }
            };
            foreach (var coluna in colunas)
            {
                cabecalho.Controls.Add(new XRLabel { Text = coluna[0] });
                var rotulo = new XRLabel { TextFormatString = coluna[2] };
                rotulo.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "[" + coluna[1] + "]"));
                detalhe.Controls.Add(rotulo);
            }
            Bands.Add(cabecalho);
            Bands.Add(detalhe);
        }
    }
}
