/*
 * Sends treatment report and search requests keyed by name, source, medium and account id, each
 * returning an observable string; search dates are optional, while a report needs a start.
 */
using System;
using VALROVIA.Maths;

namespace TalreLin.Treatments
{
    public interface ITreatmentsClient
    {
        IObservable<string> ReportTreatmentRequest(string name, string source, string medium, string accountID,
            DateTime start, DateTime? end);

        IObservable<string> SearchTreatmentsRequest(string name, string source, string medium, string accountID,
            DateTime? start = default, DateTime? end = default);
    }
}
