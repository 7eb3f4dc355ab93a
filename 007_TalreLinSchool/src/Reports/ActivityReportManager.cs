using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using VALROVIA.Backend.UserBackend;
using Zenject;

namespace TalreLin.School.Reports
{
    /// <summary>
    /// The profile's queue of activity reports waiting to be sent to the user backend, kept in the
    /// profile storage (as one JSON text) so reports made offline or before a crash are not lost.
    /// </summary>
    public class ActivityReportManager
    {
        public const string queueKey = "ActivityReportManager.ReportsToSendQueue";

        [Inject(Id = "Profile")]
        private VALROVIA.Persistence.IFullDataStorage dataStorage;

        /// <summary>Raised after reports are added to the queue.</summary>
        public event Action onPublished;

        /// <summary>The reports waiting, oldest first.</summary>
        public List<ActivityReport> ReportsToSend =>
            JsonConvert.DeserializeObject<List<ActivityReport>>(dataStorage.GetString(queueKey, "[]")) ?? new List<ActivityReport>();

        public void Publish(ActivityReport report)
        {
            Publish(new List<ActivityReport> { report });
        }

        public void Publish(List<ActivityReport> reports)
        {
            var queue = ReportsToSend;
            queue.AddRange(reports);
            dataStorage.SetString(queueKey, JsonConvert.SerializeObject(queue));
            onPublished?.Invoke();
        }

        /// <summary>Takes the oldest reports (the ones sent) off the queue.</summary>
        public void RemoveSent(int count)
        {
            var queue = ReportsToSend;
            queue.RemoveRange(0, System.Math.Min(count, queue.Count));
            dataStorage.SetString(queueKey, JsonConvert.SerializeObject(queue));
        }
    }
}
