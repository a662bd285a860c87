namespace ObroLor.Backoffice.Business.Entities
{
    /// <summary>
    /// Pagamento PIX de uma venda feita no aplicativo.
    /// </summary>
    public class TransacoesAppPix
    {
        public decimal Recarga_Pix_Id { get; set; }
        public decimal Transacao_Id { get; set; }
        public string Integracao_ID { get; set; }
        public string Tx_Id { get; set; }
    }
}
