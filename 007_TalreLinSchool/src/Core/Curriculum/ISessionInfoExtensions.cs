using System.Collections.Generic;
using System.Linq;

namespace TalreLin.School.Core.Curriculum
{
    public static class ISessionInfoExtensions
    {
        /// <summary>
        /// Position of the session in its theme.
        /// </summary>
        public static int GetIndex(this ISessionInfo session)
        {
            return session.Theme.Sessions.IndexOf(session);
        }

        public static int GetHumanIndex(this ISessionInfo session)
        {
            return session.GetIndex() + 1;
        }

        /// <summary>
        /// Chapter, theme and session numbers counted from 1, e.g. "1_2_3".
        /// </summary>
        public static string GetHumanIndexPath(this ISessionInfo session)
        {
            return session.Theme.Chapter.GetHumanIndex() + "_" + session.Theme.GetHumanIndex() + "_" + session.GetHumanIndex();
        }
    
        /// <summary>
        /// The session before this one in the curriculum; null for the first.
        /// </summary>
        public static ISessionInfo GetPrevious(this ISessionInfo session)
        {
            int index = session.Curriculum.Sessions.IndexOf(session);
            return index > 0 ? session.Curriculum.Sessions[index - 1] : null;
        }

        /// <summary>
        /// The session after this one in the curriculum; null for the last.
        /// </summary>
        public static ISessionInfo GetNext(this ISessionInfo session)
        {
            int index = session.Curriculum.Sessions.IndexOf(session);
            return index + 1 < session.Curriculum.Sessions.Count ? session.Curriculum.Sessions[index + 1] : null;
        }

        public static IEnumerable<IActivityInfo> GetTrackableBasicActivities(this ISessionInfo session)
        {
            return session.Activities.Where(a => a.AdvancementType == ActivityAdvancementType.Basic && a.IsTrackable());
        }

        public static IEnumerable<IActivityInfo> GetIntermediateActivities(this ISessionInfo session)
        {
            return session.Activities.Where(a => a.AdvancementType == ActivityAdvancementType.Intermediate);
        }

        public static IEnumerable<IActivityInfo> GetTrackableIntermediateActivities(this ISessionInfo session)
        {
            return session.GetIntermediateActivities().Where(a => a.IsTrackable());
        }
    }
}
