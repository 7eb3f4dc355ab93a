using System;

namespace VALROVIA.Achievements
{
    /// <summary>
    /// The saved state of one achievement.
    /// </summary>
    [Serializable]
    public class AchievementData
    {
        public string guid;
        public bool accomplished;
        public bool seen;
    }
}
