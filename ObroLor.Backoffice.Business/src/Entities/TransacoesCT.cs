using System;
using ObroLor.Backoffice.Business.Enums;

namespace ObroLor.Backoffice.Business.Entities
{
    /// <summary>
    /// Recarga de um cartão de transporte (CT) dentro de uma venda: uma venda (Transacao_Id) recarrega
    /// um ou mais cartões, cada um com sua linha (Transacao_Ct_Id). Os demais campos são da venda.
    /// </summary>
    public class TransacoesCT
    {
        public decimal Transacao_Ct_Id { get; set; }
        public decimal Transacao_Id { get; set; }
        public DateTime DataTransacao { get; set; }
        public Canal Canal { get; set; }
        public string AgenteTipo { get; set; }
        public string Agente { get; set; }
        public string Usuario { get; set; }
        public string Dispositivo { get; set; }
        public MeioPagamento MeioPagamento { get; set; }
        public string NumeroCT { get; set; }
        public decimal Valor { get; set; }
        public decimal ValPix { get; set; }
        public decimal ValCred { get; set; }
        /// <summary>
        /// Valor de TransacaoSituacao.
        /// </summary>
        public short Situacao { get; set; }
        /// <summary>
        /// Valor de SimNao.
        /// </summary>
        public short Reembolso { get; set; }
    }
}
