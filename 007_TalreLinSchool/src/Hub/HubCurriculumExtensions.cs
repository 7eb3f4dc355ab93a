using TalreLin.AccountServices.Localization;
using TalreLin.School.Core.Curriculum;

namespace TalreLin.School.Hub
{
    /// <summary>
    /// The names and numbers the hub shows for the curriculum's themes and sessions.
    /// </summary>
    public static class HubCurriculumExtensions
    {
        /// <summary>
        /// The theme's chapter and theme numbers counted from 1, e.g. "1.2".
        /// </summary>
        public static string GetIndexPath(this IThemeInfo theme, HubConfig config)
        {
            return theme.Chapter.GetHumanIndex() + "." + theme.GetHumanIndex();
        }

        /// <summary>
        /// The session's numbers counted from 1 and its title, e.g. "1.2.3 Addition".
        /// </summary>
        public static string GetHumanName(this ISessionInfo session, HubConfig config)
        {
            return session.Theme.GetIndexPath(config) + "." + session.GetHumanIndex() + " " + HubLocalizationUtility.GetSessionTitle(session.Name);
        }

        /// <summary>
        /// The theme's title in the UI locale; a name with no text shows as it is.
        /// </summary>
        public static string GetTheme(this string themeName)
        {
            return LegacyLocalizationManager.GetWithFallback("Gym.Theme." + themeName, themeName);
        }
    }
}
