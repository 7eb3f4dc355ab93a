using VALROVIA.Glocalization;

namespace TalreLin.AccountServices.Localization
{
    /// <summary>
    /// Static access to the texts of the current UI locale for code that is not injected. The
    /// instance made by the container hands its LocalizationManager to the static members.
    /// </summary>
    public class LegacyLocalizationManager
    {
        private static LocalizationManager localizationManager;

        public LegacyLocalizationManager(LocalizationManager localizationManager)
        {
            LegacyLocalizationManager.localizationManager = localizationManager;
        }

        /// <summary>
        /// The text of the key with its {0}, {1}... replaced by the arguments; the key itself when
        /// it has no text.
        /// </summary>
        public static string Get(string key, params object[] args)
        {
            var text = GetWithFallback(key, key);
            return args.Length == 0 ? text : string.Format(text, args);
        }

        public static string GetWithFallback(string key, string fallback)
        {
            return localizationManager.Get<string>(key) ?? fallback;
        }
    }
}
