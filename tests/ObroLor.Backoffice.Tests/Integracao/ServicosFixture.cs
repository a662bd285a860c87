using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace ObroLor.Backoffice.Tests.Integracao
{
    /// <summary>
    /// Sobe os stand-ins do parceiro de recarga (18082) e do BigPag (18083), nas portas do App.config, e os encerra no fim.
    /// </summary>
    public class ServicosFixture : IDisposable
    {
        readonly List<Process> processos = new List<Process>();

        public ServicosFixture()
        {
            Iniciar(18082, "RecargaParceiro", "recarga_parceiro.py");
            Iniciar(18083, "BigPag", "bigpag.py", "pagamentos.json");
        }

        void Iniciar(int porta, string pasta, params string[] arquivos)
        {
            var argumentos = arquivos.Select(a => Path.Combine(BancoFixture.Raiz, "stubs", pasta, a)).Concat(new[] { porta.ToString() });
            processos.Add(Process.Start(new ProcessStartInfo("python3", string.Join(" ", argumentos)) { UseShellExecute = false }));
            for (var i = 0; ; i++)
            {
                try { using (new TcpClient("127.0.0.1", porta)) return; }
                catch (SocketException) when (i < 50) { Thread.Sleep(100); }
            }
        }

        public void Dispose()
        {
            // WaitForExit after Kill makes sure each process has ended before Dispose returns.
            foreach (var processo in processos) { processo.Kill(); processo.WaitForExit(); }
        }
    }

    [CollectionDefinition("Integracao")]
    public class IntegracaoCollection : ICollectionFixture<ServicosFixture>
    {
    }
}
