/*
 * Reports and looks up treatments for one account through the injected client. SetAccountID must
 * be called before any request. Without an account ID, reports are dropped and searches return
 * null, with an error logged only when debug is set. Requests are resubscribed on error through
 * Retry(3) and then passed to CatchDebug. Reports are fire-and-forget, while searches return an
 * observable of parsed Treatment arrays.
 */
using System;
using UniRx;
using UnityEngine;
using Zenject;

namespace TalreLin.Treatments
{
    public class TreatmentsManager
    {
        [Inject]
        ITreatmentsClient client;

        string accountID;

        readonly bool verbose;
        readonly Settings settings;

        /// <summary>
        /// A null or empty account ID blocks both reporting and searching.
        /// </summary>
        bool CanReport => !string.IsNullOrEmpty(accountID);

        public TreatmentsManager (Settings settings = null)
        {
            // A null settings object falls back to defaults, with debug off.
            this.settings = settings ?? new Settings();
        }

        public void SetAccountID(string accountID) => this.accountID = accountID;

        public void ReportTreatment(string name) => ReportTreatment(name, DateTime.UtcNow);

        public void ReportTreatment(string name, DateTime time) => ReportTreatment(name, time, null);

        public void ReportTreatment(string name, DateTime start, DateTime? end)
        {
            if (CanReport)
            {
                // Source and medium are fixed to "game" and "progression" for every report.
                // Subscribing here starts the request, and the caller receives nothing back.
                client.ReportTreatmentRequest(name, "game", "progression", accountID, start, end)
                     .Retry(3)
                     .CatchDebug()
                     .Subscribe(result =>
                     {
                         if (settings.debug)
                         {
                             Debug.Log("Successfully reported a treatment! " + result);
                         }
                     });
            }
            else
            {
                if (settings.debug)
                {
                    Debug.LogError("Cannot report if the account ID is not assigned");
                }
            }
        }

        public IObservable<Treatment[]> SearchTreatments(string name, string source = null, string medium = null)
        {
            if (CanReport)
            {
                return client.SearchTreatmentsRequest(name, source, medium, accountID)
                      .Retry(3)
                      .CatchDebug()
                      .Select(json =>
                      {
                          // JsonUtility maps the response onto TreatmentArray, so the body must
                          // carry a top-level "treatments" array, as the stub payload does.
                          var treatmentsArray = JsonUtility.FromJson<TreatmentArray>(json);

                          return treatmentsArray.treatments;
                      });
            }
            else
            {
                if (settings.debug)
                {
                    Debug.LogError("Cannot report if the account ID is not assigned");
                }

                return null;
            }
        }

        public IObservable<bool> HasReceivedTreatment(string name, string source = null, string medium = null)
            => SearchTreatments(name, source, medium)
               .Select(treatments => treatments != null && treatments.Length > 0);

        public class Settings
        {
            public bool debug;
        }
    }
}
