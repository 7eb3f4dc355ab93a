// Replacement for UniRx's ObservableWWW: GET and form POST sent as real HTTP requests; the answer's text (or the error) comes on the next frame.
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class ObservableWWW
    {
        static readonly HttpClient client = new HttpClient();

        public static IObservable<string> Get(string url) => Send(() => new HttpRequestMessage(HttpMethod.Get, url));

        public static IObservable<string> Post(string url, WWWForm content) => Send(() =>
        {
            var body = new ByteArrayContent(content.data);
            body.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
            return new HttpRequestMessage(HttpMethod.Post, url) { Content = body };
        });

        // Each subscription sends the request; the frame after it waits for the answer, so the frame it arrives on is fixed.
        static IObservable<string> Send(Func<HttpRequestMessage> request) => Rx.Defer(() =>
        {
            Task<HttpResponseMessage> sending = client.SendAsync(request());
            return Rx.Start(() => Read(sending.GetAwaiter().GetResult()), FrameScheduler.Instance);
        });

        static string Read(HttpResponseMessage response)
        {
            string text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            if (!response.IsSuccessStatusCode)
            {
                throw new WebException($"{(int)response.StatusCode} {response.ReasonPhrase}: {response.RequestMessage.RequestUri}");
            }
            return text;
        }
    }
}
