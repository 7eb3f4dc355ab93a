// Stand-in for the treatments web service: an HttpListener on 127.0.0.1 that keeps the treatments POSTed as forms to
// /treatments and answers GET /treatments?filters with {"treatments":[...]}, as the game's web client expects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Web;

namespace TreatmentsService
{
    public class TreatmentsServer : LocalServers.LocalServer
    {
        static readonly string[] fields = { "name", "source", "medium", "account_id" };

        readonly List<Dictionary<string, object>> treatments = new List<Dictionary<string, object>>();

        public TreatmentsServer(int port) : base($"http://127.0.0.1:{port}/")
        {
            RootUrl = $"http://127.0.0.1:{port}/treatments";
        }

        /// <summary>The URL the game's treatments root URL setting points at.</summary>
        public string RootUrl { get; }

        protected override void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            int status = 404;
            object answer = new { error = "not found" };
            if (request.Url.AbsolutePath.TrimEnd('/') == "/treatments" && request.HttpMethod == "POST")
            {
                string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                (status, answer) = Create(HttpUtility.ParseQueryString(body));
            }
            else if (request.Url.AbsolutePath.TrimEnd('/') == "/treatments" && request.HttpMethod == "GET")
            {
                (status, answer) = (200, new { treatments = Search(request.QueryString) });
            }
            byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(answer);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        // A treatment needs a name, an account and a start; the end is left null when not given.
        (int, object) Create(System.Collections.Specialized.NameValueCollection form)
        {
            if (string.IsNullOrEmpty(form["name"]) || string.IsNullOrEmpty(form["account_id"]) || string.IsNullOrEmpty(form["start"]))
            {
                return (422, new { error = "name, account_id and start are required" });
            }
            int id = treatments.Count + 1;
            string now = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
            var treatment = new Dictionary<string, object> { ["id"] = id };
            foreach (string field in fields)
            {
                treatment[field] = form[field];
            }
            treatment["start"] = form["start"];
            treatment["end"] = form["end"];
            treatment["created_at"] = treatment["updated_at"] = now;
            treatment["url"] = $"{RootUrl}/{id}";
            treatments.Add(treatment);
            return (201, treatment);
        }

        // Each given field must match exactly; start and end keep the treatments that start within them.
        List<Dictionary<string, object>> Search(System.Collections.Specialized.NameValueCollection query)
        {
            return treatments.Where(t =>
                    fields.All(f => query[f] == null || query[f] == (string)t[f])
                    && (query["start"] == null || Date((string)t["start"]) >= Date(query["start"]))
                    && (query["end"] == null || Date((string)t["start"]) <= Date(query["end"])))
                .ToList();
        }

        static DateTime Date(string value) => DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
    }
}
