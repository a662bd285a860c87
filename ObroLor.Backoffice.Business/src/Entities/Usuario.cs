namespace ObroLor.Backoffice.Business.Entities
{
    /// <summary>
    /// Usuário do back-office (tabela USUARIO); Senha guarda o hash MD5 em hexadecimal.
    /// </summary>
    public class Usuario
    {
        public int IdUsuario { get; set; }
        public string Login { get; set; }
        public string Senha { get; set; }
        public string NomeCompleto { get; set; }
        public string Email { get; set; }
        public int Situacao { get; set; }
        public int AltSenhaPrxLogin { get; set; }
    }
}
