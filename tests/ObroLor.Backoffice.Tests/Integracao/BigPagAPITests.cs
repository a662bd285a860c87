using System;
using System.Configuration;
using System.IO;
using System.Linq;
using ObroLor.Backoffice.Integration.BigPag;
using Xunit;

namespace ObroLor.Backoffice.Tests.Integracao
{
    [Collection("Integracao")]
    public class BigPagAPITests
    {
        readonly BigPagAPI api = new BigPagAPI();
        static readonly DateTime Inicio = new DateTime(2024, 5, 2), Fim = new DateTime(2024, 5, 4, 23, 59, 59);

        [Fact]
        public void PaginaOsPagamentosDoPeriodo()
        {
            // With page size 2, the five payments of the period fill pages of 2, 2 and 1, so page
            // 3 holds only the fifth.
            var primeira = api.GetTransactions(Inicio, Fim, 1, 2);
            var ultima = api.GetTransactions(Inicio, Fim, 3, 2);

            Assert.True(primeira.isSuccess);
            Assert.Equal(5, primeira.payload.pageSettings.total);
            Assert.Equal(new[] { "a1f0c2d4-0001", "a1f0c2d4-0002" }, primeira.payload.items.Select(i => i.id));
            Assert.Equal(50.00m, primeira.payload.items[0].amount);
            Assert.Equal(new DateTime(2024, 5, 2, 9, 12, 30), primeira.payload.items[0].creationDate);
            Assert.Equal("a1f0c2d4-0005", ultima.payload.items.Single().id);
        }

        [Fact]
        public void ChaveRecusadaLancaErro()
        {
            // Outro AppDomain lê uma cópia da configuração com outra chave.
            var arquivo = Path.GetTempFileName();
            // Replace swaps every occurrence of the current key's text in the copied
            // configuration, so the client in the new domain sends "chave-errada".
            File.WriteAllText(arquivo, File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile).Replace(ConfigurationManager.AppSettings["apiBigPagKey"], "chave-errada"));
            var dominio = AppDomain.CreateDomain("ChaveErrada", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = arquivo });
            try
            {
                // The exception thrown in the other domain crosses back to this one;
                // Assert.Throws<Exception> requires that exact type, not a subclass.
                var erro = Assert.Throws<Exception>(() => dominio.DoCallBack(() => new BigPagAPI().GetTransactions(Inicio, Fim, 1, 2)));
                Assert.Contains("Unauthorized", erro.Message);
            }
            finally
            {
                // Unloading the domain and deleting the temporary file happen in finally, so they
                // also run when an assertion fails.
                AppDomain.Unload(dominio);
                File.Delete(arquivo);
            }
        }
    }
}
