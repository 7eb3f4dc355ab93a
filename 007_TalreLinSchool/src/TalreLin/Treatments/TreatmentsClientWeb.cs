/*
 * Sends treatment requests to a web service at a root URL given at construction. Reporting posts a
 * form of the treatment fields. Searching sends a GET to the root URL with a query built from
 * whichever filters are set. Both return the injected request handler's observable of the response
 * string. Dates in both are formatted by one UTC helper.
 */
using System;
using UniRx;
using UnityEngine;
using Zenject;

namespace TalreLin.Treatments
{
    public class TreatmentsClientWeb : ITreatmentsClient
    {
        [Inject]
        IObservableWebRequestHandler observableWebRequestHandler;

        public string RootUrl { get; private set; }

        public TreatmentsClientWeb(string rootUrl)
        {
            RootUrl = rootUrl;
        }

        public IObservable<string> ReportTreatmentRequest(string name, string source, string medium, string accountID, DateTime start, DateTime? end = null)
        {
            // The form always carries name, source, medium, account_id and start. End is added
            // only when it has a value.
            var form = new WWWForm();

            form.AddField("name", name);
            form.AddField("source", source);
            form.AddField("medium", medium);
            form.AddField("account_id", accountID);
            form.AddField("start", FormatDate(start));

            if (end.HasValue)
            {
                form.AddField("end", FormatDate(end.Value));
            }

            return observableWebRequestHandler.Post(RootUrl, form);
        }

        public IObservable<string> SearchTreatmentsRequest(string name, string source, string medium, string accountID, DateTime? start = default, DateTime? end = default)
        {
            // The built query string replaces any query already present in RootUrl.
            var uriBuilder = new UriBuilder(new Uri(RootUrl));
            var query = new HttpQueryString();

            // Null or empty strings and absent dates are left out of the query rather than sent as
            // empty parameters.
            if (!string.IsNullOrEmpty(name))
            {
                query["name"] = name;
            }
            if (!string.IsNullOrEmpty(source))
            {
                query["source"] = source;
            }
            if (!string.IsNullOrEmpty(medium))
            {
                query["medium"] = medium;
            }
            if (!string.IsNullOrEmpty(accountID))
            {
                query["account_id"] = accountID;
            }
            if (start.HasValue)
            {
                query["start"] = FormatDate(start.Value);
            }
            if (end.HasValue)
            {
                query["end"] = FormatDate(end.Value);
            }

            uriBuilder.Query = query.ToString();

            return observableWebRequestHandler.Get(uriBuilder.ToString());
        }

        /// <summary>
        /// Applies the same UTC formatting to form fields and query parameters.
        /// </summary>
        static string FormatDate(DateTime dateTime) => JsonSerializationUtils.ToStringUTC(dateTime);
    }
}
