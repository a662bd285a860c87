namespace ObroLor.Backoffice.Business.Entities
{
    /// <summary>
    /// Próximo id de uma tabela (MAX + 1), lido pelos repositórios antes de incluir.
    /// </summary>
    public class Sequencia
    {
        public decimal Proximo_Id { get; set; }
    }
}
