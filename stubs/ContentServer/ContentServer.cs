// Stand-in for the content server (a server, not rebuilt): an HttpListener on 127.0.0.1 that answers a GET of any
// .../BookInfoBundle.json with the book bundle file kept beside it; requests to the game's fixed content root are routed to it.
using System;
using System.IO;
using System.Net;

namespace ContentService
{
    public class ContentServer : LocalServers.LocalServer
    {
        static readonly string bundleFile = Path.Combine(AppContext.BaseDirectory, "BookInfoBundle.json");

        public ContentServer(int port) : base($"http://127.0.0.1:{port}/")
        {
            RootUrl = $"http://127.0.0.1:{port}/";
        }

        /// <summary>The address the game's content root is routed to.</summary>
        public string RootUrl { get; }

        /// <summary>Sends the web requests for URLs under <paramref name="root"/> to the same path under <paramref name="target"/>.</summary>
        public static void Route(string root, string target)
        {
            Router.target = target;
#pragma warning disable SYSLIB0014
            WebRequest.RegisterPrefix(root, new Router { root = root });
        }

        class Router : IWebRequestCreate
        {
            public static string target;
            public string root;

            public WebRequest Create(Uri uri) => WebRequest.Create(target + uri.AbsoluteUri.Substring(root.Length));
        }
#pragma warning restore SYSLIB0014

        protected override void Answer(HttpListenerContext context)
        {
            bool found = context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath.EndsWith("/BookInfoBundle.json");
            byte[] bytes = found ? File.ReadAllBytes(bundleFile) : new byte[0];
            context.Response.StatusCode = found ? 200 : 404;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
