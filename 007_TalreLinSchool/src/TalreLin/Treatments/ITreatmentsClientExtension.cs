/*
 * Adds extension helpers for the treatments client. One overload reports a treatment request
 * without the final argument by passing null. CatchDebug turns any error in a string stream into a
 * logged warning and an empty stream, so subscribers see completion instead of an error.
 */
using System;
using UniRx;

namespace TalreLin.Treatments {
    public static class ITreatmentsClientExtension {

        public static IObservable<string> ReportTreatmentRequest(this ITreatmentsClient client, string name, string source, string medium, string accountID, DateTime start) {
            return client.ReportTreatmentRequest(name, source, medium, accountID, start, null);

        }

        public static IObservable<string> CatchDebug(this IObservable<string> observable) {
            return observable.Catch<string, Exception>(HandleException);
        }

        private static IObservable<string> HandleException(Exception e) {
            UnityEngine.Debug.LogWarningFormat("The treatment could not be reported: {0}", e.Message);
            // Returning an empty observable completes the stream with no values.
            return UniRx.Observable.Empty<string>();
        }
    }
}
