using System.Linq;
using ObroLor.Backoffice.Integration.RecargaParceiro;
using ObroLor.Backoffice.Integration.RecargaParceiro.Exceptions;
using ObroLor.Backoffice.Integration.RecargaParceiro.Models;
using Xunit;

namespace ObroLor.Backoffice.Tests.Integracao
{
    [Collection("Integracao")]
    public class RecargaParceiroAPITests
    {
        readonly RecargaParceiroAPI api = new RecargaParceiroAPI();

        static RecargaRequest Recarga(decimal transacaoId, params string[] cartoes) => new RecargaRequest
        {
            TransacaoId = transacaoId,
            Dinheiro = true,
            Cartoes = cartoes.Select(c => new RecargaCartaoRequest { NumeroCT = c, Valor = 10.5m }).ToList()
        };

        [Fact]
        public void RealizaEConfirma()
        {
            var recarga = Recarga(1001, "12.345-6", "23.456-7");
            api.RealizarRecarga(recarga);
            api.ConfirmarRecarga(recarga);
        }

        [Fact]
        public void CancelaRecargaRealizadaQueDepoisNaoPodeSerConfirmada()
        {
            var recarga = Recarga(1002, "12.345-6");
            api.RealizarRecarga(recarga);
            api.CancelarRecarga(recarga);
            // A confirmation after cancellation must fail with RecargaParceiroException code 16.
            Assert.Equal(16, Assert.Throws<RecargaParceiroException>(() => api.ConfirmarRecarga(recarga)).Code);
        }

        [Fact]
        public void CartaoDesconhecidoParaNoCartaoJaOsAnterioresForamEnviados()
        {
            var recarga = Recarga(1003, "34.567-8", "99.999-9");
            // The unknown second card fails with code 10, yet confirming the transaction with the
            // first card alone succeeds, so that card was sent before the failure.
            Assert.Equal(10, Assert.Throws<RecargaParceiroException>(() => api.RealizarRecarga(recarga)).Code);
            api.ConfirmarRecarga(Recarga(1003, "34.567-8"));
        }
    }
}
