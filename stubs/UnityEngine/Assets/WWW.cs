// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm. There is no network here: every request ends at once with an error.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
            error = "Cannot connect to destination host (no network in the stand-in engine): " + url;
        }

        public string url { get; }
        public bool isDone => true;
        public string error { get; }
        public byte[] bytes => new byte[0];
        public string text => "";

        /// <summary>URL-encodes as a form does: a space becomes "+", other reserved characters %XX.</summary>
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

        public void Dispose() { }
    }

    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

        /// <summary>The fields as an application/x-www-form-urlencoded body.</summary>
        public byte[] data =>
            Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value))));
    }
}
