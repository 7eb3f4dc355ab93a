/*
 * Stands in for the treatments web client without any network access. Reporting logs the request
 * and emits "OK". Searching emits a fixed JSON payload of two treatment records with a top-level
 * "treatments" array. Both return Observable.Return, so a subscriber gets the single value
 * synchronously on subscribe, followed by completion.
 */
using System;
using UniRx;
using UnityEngine;

namespace TalreLin.Treatments
{
    public class TreatmentsClientStub : ITreatmentsClient
    {
        public IObservable<string> ReportTreatmentRequest(string name, string source, string medium, string accountID, DateTime start, DateTime? end = null)
        {
            // The end time is included in the log only when one was supplied.
            if (end.HasValue)
            {
                Debug.LogFormat("Received treatment: {0} from {1} on {2} for account {3}, started at {4}, ended at {5}", name, source, medium, accountID, start, end.Value);
            }
            else
            {
                Debug.LogFormat("Received treatment: {0} from {1} on {2} for account {3}, started at {4}", name, source, medium, accountID, start);
            }
            
            return Observable.Return("OK");
        }

        public IObservable<string> SearchTreatmentsRequest(string name, string source, string medium, string accountID, DateTime? start = default, DateTime? end = default)
        {
            // Every argument is ignored, so each search yields the same payload. TreatmentsManager
            // parses this payload into a Treatment array with JsonUtility.
            return Observable.Return("{\"treatments\":[{\"id\":1,\"account_id\":\"0123456789abcdef0123456789abcdef\",\"source\":\"fake_source\",\"medium\":\"script\",\"name\":\"dbschool.test.start\",\"start\":\"2018-10-31T23:28:56.782Z\",\"end\":null,\"created_at\":\"2018-10-30T12:09:58.706Z\",\"updated_at\":\"2018-10-30T12:09:58.706Z\",\"url\":\"http://localhost:3002/treatments/1\"},\n\t\t\t  {\"id\":2,\"account_id\":\"0123456789abcdef0123456789abcdef\",\"source\":\"fake_source\",\"medium\":\"script\",\"name\":\"dbschool.test.start\",\"start\":\"2018-10-30T12:26:26.000Z\",\"end\":null,\"created_at\":\"2018-10-30T12:26:26.271Z\",\"updated_at\":\"2018-10-30T12:26:26.271Z\",\"url\":\"http://localhost:3002/treatments/2\"}]}");
        }
    }
}
