/*
 * Tests the ViaCEP address lookup without real network access. It starts a local Python stub, sets
 * it as the process-wide default web proxy, and sends the lookup's request through it. The test
 * then checks one known CEP and one unknown CEP. The finally block restores the previous proxy and
 * stops the stub even if an assertion fails.
 */
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Utils.Classes.Correios;
using Xunit;

namespace ObroLor.Backoffice.Tests.Utils
{
    public class BuscaCepTests
    {
        [Fact]
        public void BuscaEnderecoPeloViaCepPorProxy()
        {
            // Binding to port 0 makes the system pick a free port. The listener is stopped at once
            // so that the stub can bind the same port.
            var livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            int porta = ((IPEndPoint)livre.LocalEndpoint).Port;
            livre.Stop();

            var stub = Process.Start(new ProcessStartInfo("python3",
                "\"" + Path.Combine(BancoFixture.Raiz, "stubs", "ViaCep", "viacep.py") + "\" " + porta) { UseShellExecute = false });
            var proxyAnterior = WebRequest.DefaultWebProxy;
            try
            {
                // Waits up to 50 × 100 ms for the stub to accept TCP connections, because the
                // process starts asynchronously.
                for (int i = 0; i < 50; i++)
                {
                    try { new TcpClient("127.0.0.1", porta).Close(); break; }
                    catch (SocketException) { Thread.Sleep(100); }
                }
                // DefaultWebProxy is global to the process, which is why it is saved above and
                // restored in finally.
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + porta);

                var endereco = BuscaCep.BuscarEnderecoViaCEP("01001000");
                Assert.Equal("01001-000", endereco.Cep);
                Assert.Equal("Praça da Sé", endereco.Logradouro);
                Assert.Equal("São Paulo", endereco.Localidade);
                Assert.Equal("SP", endereco.UF);

                // An unknown CEP makes the lookup return null instead of throwing.
                Assert.Null(BuscaCep.BuscarEnderecoViaCEP("99999999"));
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxyAnterior;
                stub.Kill();
            }
        }
    }
}
