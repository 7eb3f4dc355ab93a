using System;

namespace TalreLin.School.Core.Activities.Quiz
{
    /// <summary>
    /// The share of error-free steps a quiz needs for three and for two stars.
    /// </summary>
    [Serializable]
    public class ActivityQuizSettings
    {
        public float threeStarsErrorThreshold;
        public float twoStarsErrorThreshold;
    }
}
