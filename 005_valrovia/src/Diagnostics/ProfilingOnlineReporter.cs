/*
 * Reports each sample locally first. Then, for samples whose report level is above None, it
 * uploads the sample as JSON in an HTTP PUT to the given URL. The upload runs even if the local
 * reporter throws, uses a 4-second timeout and Retry(3), and is tracked in a CompositeDisposable
 * so disposing cancels pending requests.
 */
using System;
using UnityEngine;
using UniRx;
using System.Text;

namespace VALROVIA.Diagnostics {
    public class ProfilingOnlineReporter : IProfilingReporter {
        
        private String url;
        private IProfilingReporter localReporter;
        private CompositeDisposable requests = new CompositeDisposable();

        public ProfilingOnlineReporter(String url) : this(url, new ProfilingConsoleReporter()) { }
        public ProfilingOnlineReporter(String url, IProfilingReporter localReporter) {
            this.url = url;
            this.localReporter = localReporter;
        }

        public void Dispose() {
            requests.Dispose();
            localReporter.Dispose();
        }

        public void Report(ProfilingSample sample) {
            String json = null;
            try {
                localReporter.Report(sample);
            }
            finally {
                // Relies on the enum order, where every level above None means "report".
                if (sample.GetReport() > ProfilingReport.None) {
                    // JsonUtility writes only serialized fields, so the children array built in
                    // OnBeforeSerialize carries the tree.
                    json = JsonUtility.ToJson(sample);
                    ObservableWebRequest.Put(url, Encoding.UTF8.GetBytes(json), null, null).Timeout(TimeSpan.FromSeconds(4d)).Retry(3).Subscribe(response => {
                        Debug.Log("Profile stored in server: " + response);
                    }).AddTo(requests);
                }
            }
        }
    }
}
