/*
 * Every call goes through Send as one blocking HTTP request on this instance's HttpClient, to
 * rootUrl plus "/" plus the path. Send returns null on 404 and throws on other failures, so
 * GetMetadata and Download return null for a missing resource. Metadata keys come back with the
 * prefix cut and in lowercase.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using Cysharp.Threading.Tasks;
using Ralvania.Synchronization;

namespace Ralvania.CloudStorage
{
    /// <summary>
    /// Web client of the cloud storage: resources live under rootUrl; PUT uploads, GET downloads,
    /// HEAD reads the metadata, sent as "X-Meta-key" headers. 404 is a missing resource, 426 an
    /// outdated client.
    /// </summary>
    public class CloudStorageService : ICloudStorageServiceWithRefreshableToken
    {
        private const string metaPrefix = "X-Meta-";

        private readonly HttpClient client = new HttpClient();
        private readonly string rootUrl;

        public CloudStorageService(string rootUrl)
        {
            this.rootUrl = rootUrl;
        }

        public async UniTask<IDictionary<string, string>> GetMetadata(string path, CancellationToken cancellationToken)
        {
            // The metadata dictionary is built before the using block disposes the response.
            using (var response = Send(HttpMethod.Head, path, null, cancellationToken))
                return response == null ? null : ReadMetadata(response);
        }

        public async UniTask<ICommit> Download(string path, CancellationToken cancellationToken)
        {
            // The body bytes and the metadata are both read before the response is disposed.
            using (var response = Send(HttpMethod.Get, path, null, cancellationToken))
                return response == null ? null : new Commit(response.Content.ReadAsByteArrayAsync(cancellationToken).Result, ReadMetadata(response));
        }

        public async UniTask Upload(string path, ICommit commit, CancellationToken cancellationToken)
        {
            // On a 404, Send returns null, so the upload neither throws nor disposes anything.
            Send(HttpMethod.Put, path, commit, cancellationToken)?.Dispose();
        }

        private HttpResponseMessage Send(HttpMethod method, string path, ICommit commit, CancellationToken cancellationToken)
        {
            var request = new HttpRequestMessage(method, rootUrl + "/" + path);
            if (commit != null)
            {
                request.Content = new ByteArrayContent(commit.Data);
                // Each metadata entry becomes one header; for example, key "lang" is sent as
                // "X-Meta-lang".
                foreach (var pair in commit.Metadata)
                    request.Headers.Add(metaPrefix + pair.Key, pair.Value);
            }

            var response = client.Send(request, cancellationToken);
            if (response.StatusCode == HttpStatusCode.NotFound)
                return null;
            // This check comes before EnsureSuccessStatusCode, so a 426 surfaces as
            // OutdatedClientException rather than a generic HTTP error.
            if ((int)response.StatusCode == 426)
                throw new OutdatedClientException(rootUrl + " refuses this app version");
            response.EnsureSuccessStatusCode();
            return response;
        }

        private static IDictionary<string, string> ReadMetadata(HttpResponseMessage response)
        {
            // Only the first value of each matching header is kept. For example, "X-Meta-Lang: fr"
            // becomes the entry "lang" → "fr".
            return response.Headers
                .Where(h => h.Key.StartsWith(metaPrefix, System.StringComparison.OrdinalIgnoreCase))
                .ToDictionary(h => h.Key.Substring(metaPrefix.Length).ToLowerInvariant(), h => h.Value.First());
        }
    }
}
