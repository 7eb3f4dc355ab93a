// Stand-in for the cloud storage server: an HttpListener on 127.0.0.1 keeping each resource as a file under a folder
// (the setting), its metadata (e.g. "last-modified") beside it; PUT stores, GET reads, HEAD gives the metadata only,
// a missing resource is 404. Metadata travels as "X-Meta-<key>" headers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.Json;

namespace CloudStorage
{
    public class CloudStorageServer : LocalServers.LocalServer
    {
        const string metaPrefix = "X-Meta-";

        readonly string folder;

        public CloudStorageServer(string folder, int port) : base($"http://127.0.0.1:{port}/storage/")
        {
            this.folder = folder;
            RootUrl = $"http://127.0.0.1:{port}/storage";
        }

        /// <summary>The URL the game's cloud storage setting points at.</summary>
        public string RootUrl { get; }

        protected override void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            var path = Path.Combine(folder, Uri.UnescapeDataString(request.Url.AbsolutePath.Substring("/storage/".Length)));
            var metaPath = path + ".meta.json";
            if (request.HttpMethod == "PUT")
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (var file = File.Create(path)) request.InputStream.CopyTo(file);
                var metadata = new Dictionary<string, string>();
                foreach (string key in request.Headers.AllKeys)
                    if (key.StartsWith(metaPrefix, StringComparison.OrdinalIgnoreCase))
                        metadata[key.Substring(metaPrefix.Length).ToLowerInvariant()] = request.Headers[key];
                File.WriteAllText(metaPath, JsonSerializer.Serialize(metadata));
            }
            else if (!File.Exists(path))
            {
                response.StatusCode = 404;
            }
            else
            {
                var metadata = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(metaPath));
                foreach (var pair in metadata) response.Headers[metaPrefix + pair.Key] = pair.Value;
                if (request.HttpMethod == "GET")
                {
                    var bytes = File.ReadAllBytes(path);
                    response.ContentLength64 = bytes.Length;
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                }
            }
            response.Close();
        }
    }
}
