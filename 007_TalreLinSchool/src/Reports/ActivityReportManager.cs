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

        private List<ActivityReport> ReportsToSend =>
            JsonConvert.DeserializeObject<List<ActivityReport>>(dataStorage.GetString(queueKey, "[]")) ?? new List<ActivityReport>();

        public void Publish(ActivityReport report)
        {
            var queue = ReportsToSend;
            queue.Add(report);
            dataStorage.SetString(queueKey, JsonConvert.SerializeObject(queue));
        }
    }
}
