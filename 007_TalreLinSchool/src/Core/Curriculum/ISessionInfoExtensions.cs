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
    }
}
