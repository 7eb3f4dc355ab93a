using System;
using System.Collections.Generic;
using System.Linq;
using VALROVIA.Achievements;

namespace TalreLin.School.Core.Activities.Sandbox
{
    /// <summary>
    /// Saved state of a sandbox: the common fields plus the state of each achievement, keyed by
    /// its guid.
    /// </summary>
    [Serializable]
    public class ActivitySandboxProgression : ActivityProgression
    {
        public Dictionary<string, AchievementData> Achievements = new Dictionary<string, AchievementData>();

        /// <summary>
        /// Guid to accomplished, as sent in the activity report.
        /// </summary>
        public Dictionary<string, bool> ToReducedMap()
        {
            return Achievements.ToDictionary(a => a.Key, a => a.Value.accomplished);
        }
    }
}
