namespace TalreLin.School.Core.Curriculum
{
    public static class IActivityInfoExtensions
    {
        /// <summary>
        /// Position of the activity in its session.
        /// </summary>
        public static int GetIndex(this IActivityInfo activity)
        {
            return activity.Session.Activities.IndexOf(activity);
        }

        /// <summary>
        /// The key of the activity's stars, progression and stored config: its name and
        /// configuration, which are also what makes two activities equal (an activity on its default config,
        /// "Default", has the key ActivityController gives a default-config progression: name + "_Default").
        /// </summary>
        public static string FullyQualifiedName(this IActivityInfo activity)
        {
            return activity.Name + "_" + activity.ConfigurationName;
        }

        /// <summary>
        /// Whether the activity's stars and progression count: its tracking is not disabled.
        /// </summary>
        public static bool IsTrackable(this IActivityInfo activity)
        {
            return !activity.TrackingDisabled;
        }

        /// <summary>
        /// The activity with its configuration, as analytics names a completed activity.
        /// </summary>
        public static string FullyQualifiedConfigurationName(this IActivityInfo activity)
        {
            return activity.FullyQualifiedName();
        }

        public static string FullyQualifiedNameWithTracking(this IActivityInfo activity)
        {
            return activity.FullyQualifiedName() + (activity.TrackingDisabled ? "#untracked" : "");
        }
    }
}
