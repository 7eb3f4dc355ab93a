/*
 * Provides test entry points, meant for UI events, that read an account ID and an event name from
 * two input fields. One reports a treatment under that name, and the other searches for it and
 * logs the match count, each match, and any error.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.Treatments
{
    public class TreatmentsTest : MonoBehaviour
    {
        [SerializeField] InputField accountIDField;
        [SerializeField] InputField eventNameField;

        [Inject]
        TreatmentsManager manager;

        public void TestTreatmentsReporting()
        {
            // The account ID is set from the field on every call, so each test uses the field's
            // current value.
            manager.SetAccountID(accountIDField.text);
            manager.ReportTreatment(eventNameField.text);
        }

        public void TestTreatmentsSearching()
        {
            manager.SetAccountID(accountIDField.text);
            // Subscribing starts the search. Results arrive in the first callback, and errors that
            // reach the subscriber arrive in the second.
            manager.SearchTreatments(eventNameField.text).Subscribe(arr =>
            {
                Debug.LogFormat("Found {0} treatments matching", arr.Length);

                foreach (var treatment in arr)
                {
                    Debug.Log(treatment);
                }
            }, ex =>
            {
                Debug.LogException(ex);
            });
        }
    }
}
