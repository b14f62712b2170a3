// Stand-in for the licence and sign-in server that DralaNoClient talks to: an HttpListener on
// 127.0.0.1 serving the client's functions (Register, Login, Ping, Logout, AsiaUsage) under
// "/api/<function>". It always refuses: nobody gets registered and every login holds no licence.
using System;
using System.IO;
using System.Net;
using dralaNo.Common;
using ProtoBuf;

namespace LicenseServer
{
    public class LicenseServerHost : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        /// <summary>
        /// The address to give DralaNoClient.ServerUrl, e.g. "http://127.0.0.1:8777/api".
        /// </summary>
        public string ServerUrl { get; }

        public LicenseServerHost(int port)
        {
            ServerUrl = "http://127.0.0.1:" + port + "/api";
            _listener.Prefixes.Add(ServerUrl + "/");
        }

        public LicenseServerHost Start()
        {
            _listener.Start();
            _listener.BeginGetContext(OnRequest, null);
            return this;
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
                _listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
            {
                return; // stopped
            }

            using (var response = context.Response)
            {
                object answer;
                switch (Path.GetFileName(context.Request.Url.AbsolutePath))
                {
                    case "Register": answer = new RegisterAnswer { IsRegistered = false }; break;
                    case "Login": answer = new LoginAnswer(); break;
                    case "Ping": answer = new PingAnswer(); break;
                    case "Logout":
                    case "AsiaUsage": answer = null; break;
                    default: response.StatusCode = 404; return;
                }
                Console.WriteLine("{0} {1}: refused", DateTime.Now, context.Request.Url.AbsolutePath);
                if (answer != null)
                    Serializer.NonGeneric.Serialize(response.OutputStream, answer);
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
