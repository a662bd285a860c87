using ObroLor.Backoffice.Integration.RecargaParceiro.Models;

namespace ObroLor.Backoffice.Integration.RecargaParceiro.Contracts
{
    /// <summary>
    /// All three operations take one request type and return nothing.
    /// </summary>
    public interface IRecargaParceiroAPI
    {
        void CancelarRecarga(RecargaRequest realizarRecarga);

        void ConfirmarRecarga(RecargaRequest realizarRecarga);

        void RealizarRecarga(RecargaRequest realizarRecarga);
    }
}
