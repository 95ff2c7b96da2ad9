using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace FXMonitor.Tests
{
    /// <summary>
    /// Runs the stand-in server on a free port over a data folder and sends every web request of
    /// this process to it, as http_proxy does for the program.
    /// </summary>
    internal sealed class StubSite : IDisposable
    {
        /// <summary>
        /// stubs/data of this checkout.
        /// </summary>
        public static readonly string STUB_DATA = Path.GetFullPath(
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/data"));

        private readonly StubServer.StubServer m_server;

        public StubSite(string strDataDir)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int nPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            m_server = new StubServer.StubServer(nPort, strDataDir);
            m_server.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + nPort);
        }

        public void Dispose()
        {
            m_server.Stop();
        }
    }
}
