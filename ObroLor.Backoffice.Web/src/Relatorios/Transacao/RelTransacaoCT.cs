using System.Collections.Generic;
using System.Linq;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Web.Relatorios.Transacao
{
    /// <summary>
    /// Uma linha por cartão recarregado, com as colunas da consulta de transações. PIX e crédito são
    /// da venda e se repetem em cada cartão, então os seus totais somam cada venda uma vez.
    /// </summary>
    public class RelTransacaoCT : RelatorioBase
    {
        public RelTransacaoCT(List<TransacoesCT> dados, string titulo, string usuario, string filtro) : base(dados, titulo, usuario, filtro)
        {
            var vendas = dados.GroupBy(t => t.Transacao_Id).Select(g => g.First()).ToList();

            Coluna("Transação", "Transacao_Id");
            Coluna("Data", "DataTransacao", "{0:dd/MM/yyyy HH:mm:ss}");
            Coluna("Canal", "Canal");
            Coluna("Tipo de Agente", "AgenteTipo");
            Coluna("Agente", "Agente");
            Coluna("Usuário", "Usuario");
            Coluna("Dispositivo", "Dispositivo");
            Coluna("Meio de Pagamento", "MeioPagamento");
            Coluna("Cartão", "NumeroCT");
            Coluna("Valor", "Valor", "{0:c}");
            Coluna("Valor PIX", "ValPix", "{0:c}");
            Coluna("Valor Crédito", "ValCred", "{0:c}");
            Coluna("Situação", "Situacao");
            Coluna("Reembolso", "Reembolso");
            Total("Total", dados.Sum(t => t.Valor));
            Total("Total PIX", vendas.Sum(t => t.ValPix));
            Total("Total Crédito", vendas.Sum(t => t.ValCred));
        }
    }
}
