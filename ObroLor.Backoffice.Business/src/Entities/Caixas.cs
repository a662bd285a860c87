using System;

namespace ObroLor.Backoffice.Business.Entities
{
    /// <summary>
    /// Sessão de caixa de um usuário de agente, da abertura ao fechamento.
    /// </summary>
    public class Caixas
    {
        public decimal Caixa_Id { get; set; }
        public string AgenteTipo { get; set; }
        public string Agente { get; set; }
        public string Usuario { get; set; }
        public DateTime DataAbertura { get; set; }
        public DateTime? DataFechamento { get; set; }
        public decimal Valor { get; set; }
        /// <summary>
        /// Valor de CaixaSituacao.
        /// </summary>
        public short Situacao { get; set; }
    }
}
