/*
 * Contract with three operations (cancel, confirm, perform), each taking a RecargaRequest and
 * returning nothing.
 */
using ObroLor.Backoffice.Integration.RecargaParceiro.Models;

namespace ObroLor.Backoffice.Integration.RecargaParceiro.Contracts
{
    public interface IRecargaParceiroAPI
    {
        void CancelarRecarga(RecargaRequest recarga);

        void ConfirmarRecarga(RecargaRequest recarga);

        void RealizarRecarga(RecargaRequest recarga);
    }
}
