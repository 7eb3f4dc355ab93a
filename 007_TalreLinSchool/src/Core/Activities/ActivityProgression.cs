using System;

namespace TalreLin.School.Core.Activities
{
    /// <summary>
    /// Saved state of one activity, kept in ProgressionStatus under its name. Subclasses add the
    /// quiz and sandbox specifics.
    /// </summary>
    [Serializable]
    public class ActivityProgression
    {
        public string name;

        /// <summary>
        /// Time spent in the activity, in seconds.
        /// </summary>
        public float time;

        public int stars;
    }
}
