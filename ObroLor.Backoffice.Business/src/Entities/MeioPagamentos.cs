namespace ObroLor.Backoffice.Business.Entities
{
    /// <summary>
    /// Item da lista de meios de pagamento montada a partir do enum MeioPagamento.
    /// </summary>
    public class MeioPagamentos
    {
        public int Id { get; set; }
        public string Descricao { get; set; }
    }
}
