// The loopback HTTP listener that the server stand-ins (treatments, content, cloud storage) share: it listens on
// 127.0.0.1 under its prefix and hands each request to the stand-in's Answer until it is disposed.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace LocalServers
{
    public abstract class LocalServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        protected LocalServer(string prefix)
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(Serve);
        }

        /// <summary>A port of this machine that nothing listens on.</summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        protected abstract void Answer(HttpListenerContext context);

        async Task Serve()
        {
            try
            {
                while (true)
                {
                    Answer(await listener.GetContextAsync());
                }
            }
            catch (Exception) when (!listener.IsListening)
            {
            }
        }

        public void Dispose() => listener.Close();
    }
}
