using System;
using System.Collections.Generic;

namespace VALROVIA.Backend.UserBackend
{
    /// <summary>
    /// What the user backend is told of one played activity: who played what (activity, its
    /// configuration, the session), how long, when, the stars, and the quiz errors per step or the
    /// sandbox achievements.
    /// </summary>
    [Serializable]
    public struct ActivityReport
    {
        public string profileId;
        public string product;
        public string activity;
        public string activityConfigurationName;
        public string sessionName;
        public int appMajorVersion;
        public bool tracked;
        public int time;
        public DateTime date;
        public int stars;
        public string buildVersion;
        public int[] errorsPerStep;
        public Dictionary<string, bool> achievements;

        public ActivityReport(string profileId, string product, string activity, string activityConfigurationName, string sessionName,
            int appMajorVersion, bool tracked, int time, DateTime date, int stars, string buildVersion,
            int[] errorsPerStep = null, Dictionary<string, bool> achievements = null)
        {
            this.profileId = profileId;
            this.product = product;
            this.activity = activity;
            this.activityConfigurationName = activityConfigurationName;
            this.sessionName = sessionName;
            this.appMajorVersion = appMajorVersion;
            this.tracked = tracked;
            this.time = time;
            this.date = date;
            this.stars = stars;
            this.buildVersion = buildVersion;
            this.errorsPerStep = errorsPerStep;
            this.achievements = achievements;
        }
    }
}
