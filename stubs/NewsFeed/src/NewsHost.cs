// Stand-in for the news server (a server that can't be had): answers GetNews on 127.0.0.1 with
// the feed of the requested language, read from news-<language>.json in its folder, or an empty
// feed ({"News":[]}) when there is no such file. Point ConfigNewsFeed.Url at it.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace NewsFeedHost
{
    public sealed class NewsHost : IDisposable
    {
        public const string EmptyFeed = "{\"News\":[]}";

        private readonly HttpListener listener = new HttpListener();
        private readonly string root;

        public string Url { get; }

        public NewsHost(string root, int port)
        {
            this.root = Path.GetFullPath(root);
            Url = $"http://127.0.0.1:{port}/NewsFeedAPI/GetNews";
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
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

                if (context.Request.Url.AbsolutePath.TrimEnd('/').EndsWith("/NewsFeedAPI/GetNews", StringComparison.OrdinalIgnoreCase))
                {
                    byte[] data = Encoding.UTF8.GetBytes(GetFeed(context.Request.QueryString["language"]));
                    context.Response.ContentType = "application/json";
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

        private string GetFeed(string language)
        {
            int number;
            if (!int.TryParse(language, out number))
                return EmptyFeed;

            string path = Path.Combine(root, $"news-{number}.json");
            return File.Exists(path) ? File.ReadAllText(path) : EmptyFeed;
        }

        public static void Main(string[] args)
        {
            using (var host = new NewsHost(args.Length > 0 ? args[0] : ".", args.Length > 1 ? int.Parse(args[1]) : 8091))
            {
                Console.WriteLine("Serving " + host.Url + ", press Enter to stop");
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
