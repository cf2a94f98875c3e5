// Stand-in for the game's version server that HttpPost asks: an HTTP listener on 127.0.0.1 that
// answers every GET under /game/ with the switch value it was started with.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Stubs.Server
{
    public class VersionServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public string Value { get; set; }

        public int Port { get; private set; }

        /// <summary>
        /// The address HttpPost's ip setting takes to reach this server.
        /// </summary>
        public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/game/"; } }

        public VersionServer(string value)
        {
            Value = value;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                byte[] body = Encoding.UTF8.GetBytes(Value);
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
