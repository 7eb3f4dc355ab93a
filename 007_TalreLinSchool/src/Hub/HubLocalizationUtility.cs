using TalreLin.AccountServices.Localization;

namespace TalreLin.School.Hub
{
    /// <summary>
    /// The hub's texts of activities and sessions in the UI locale; a name with no text shows as it is.
    /// </summary>
    public static class HubLocalizationUtility
    {
        public static string GetDefaultActivity(string activityName)
        {
            return LegacyLocalizationManager.GetWithFallback("Gym.Activity." + activityName, activityName);
        }

        public static string GetSessionTitle(string sessionName)
        {
            return LegacyLocalizationManager.GetWithFallback("Gym.Session." + sessionName, sessionName);
        }
    }
}
