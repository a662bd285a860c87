namespace ObroLor.Backoffice.Business.Entities
{
    /// <summary>
    /// Pagamento PIX de uma venda feita no POS.
    /// </summary>
    public class TransacoesPix
    {
        public decimal Atmtransacao_Pix_Id { get; set; }
        public decimal Transacao_Id { get; set; }
        public string Integracao_ID { get; set; }
        public string Tx_Id { get; set; }
    }
}
