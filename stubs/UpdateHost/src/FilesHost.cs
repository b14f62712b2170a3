// Stand-in for the update files host (a server that can't be had): serves the files of a folder
// over HTTP on 127.0.0.1, 404 for anything missing. An empty folder is a host with no updates.
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace UpdateHost
{
    public sealed class FilesHost : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string root;

        public string Url { get; }

        public FilesHost(string root, int port)
        {
            this.root = Path.GetFullPath(root);
            Url = $"http://127.0.0.1:{port}/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }

                string path = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(context.Request.Url.AbsolutePath.TrimStart('/'))));
                if (path.StartsWith(root) && File.Exists(path))
                {
                    byte[] data = File.ReadAllBytes(path);
                    context.Response.ContentLength64 = data.Length;
                    context.Response.OutputStream.Write(data, 0, data.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }

        public static void Main(string[] args)
        {
            using (new FilesHost(args.Length > 0 ? args[0] : ".", args.Length > 1 ? int.Parse(args[1]) : 8090))
            {
                Console.WriteLine("Serving, press Enter to stop");
                Console.ReadLine();
            }
        }

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
        }
    }
}
