namespace ObroLor.Backoffice.Business.Entities
{
    /// <summary>
    /// Usuário de um agente (RECPOS_USUARIO); Agente é o nome da pessoa do agente.
    /// </summary>
    public class AgenteUsuarios
    {
        public decimal Usuario_Id { get; set; }
        public string Nome { get; set; }
        public string CPFCNPJ { get; set; }
        public string Email { get; set; }
        public string Celular { get; set; }
        public string Senha { get; set; }
        public string Token { get; set; }
        public int Ativo { get; set; }
        public decimal Agente_Id { get; set; }
        public string Agente { get; set; }
    }
}
