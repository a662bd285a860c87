namespace ObroLor.Backoffice.Business.Entities
{
    /// <summary>
    /// Agente (RECPOS_AGENTE); AgenteTipo, Pessoa, NomeFantasia e CPFCNPJ vêm das junções da consulta.
    /// </summary>
    public class Agentes
    {
        public decimal Agente_Id { get; set; }
        public decimal AgenteTipo_Id { get; set; }
        public string AgenteTipo { get; set; }
        public decimal IdPessoa { get; set; }
        public string Pessoa { get; set; }
        public string NomeFantasia { get; set; }
        public string CPFCNPJ { get; set; }
        public string Email { get; set; }
        public string Celular { get; set; }
        public string Observacao { get; set; }
        public decimal Situacao { get; set; }
    }
}
