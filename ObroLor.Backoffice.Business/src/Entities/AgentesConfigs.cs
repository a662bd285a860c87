/*
 * Per-agent settings: PercComissao, the Bol value range, alert and block shorts, due day and fee,
 * a credit limit and PagBolCaixa, with joined display names alongside them.
 */
namespace ObroLor.Backoffice.Business.Entities
{
    /// <summary>
    /// Configuração do agente (RECPOS_AGENTE_CFGT); AgenteTipo, Pessoa, NomeFantasia e CPFCNPJ vêm das junções da consulta.
    /// </summary>
    public class AgentesConfigs
    {
        /// <summary>
        /// This is the key that AgenteConfigService casts to int to check that the agent has no
        /// configuration before one is inserted.
        /// </summary>
        public decimal Agente_Id { get; set; }
        public decimal AgenteTipo_Id { get; set; }
        public string AgenteTipo { get; set; }
        public decimal IdPessoa { get; set; }
        public string Pessoa { get; set; }
        public string NomeFantasia { get; set; }
        public string CPFCNPJ { get; set; }
        public decimal PercComissao { get; set; }
        public decimal BolValMin { get; set; }
        public decimal BolValMax { get; set; }
        public short BolAlerta { get; set; }
        public short BolBloq { get; set; }
        public int BolVenctoDia { get; set; }
        public decimal BolValorTx { get; set; }
        public decimal CreditoValLimite { get; set; }
        public short PagBolCaixa { get; set; }
    }
}
