/*
 * Keeps the selected profile's culture and the locale manager in sync in both directions. At
 * initialization the current profile's culture is applied, and later selections and updates of
 * profiles are applied the same way. As a locale handler, a new UI locale is written into the
 * current profile and saved. The locale manager is lazily resolved, on first Value access.
 */
using System.Linq;
using System.Globalization;
using Zenject;
using Ralvania.Profiles;
using Ralvania.Profiles.Synchronization;
using TalreLin.AccountServices.Profiles;
using VALROVIA.Glocalization;

namespace TalreLin.School.Localization
{
    /// <summary>
    /// Class updates profile culture when locale changes and refresh locale when profile changes. 
    /// </summary>
    public class SchoolProfileLocaleManager : ILocaleHandler, IInitializable, System.IDisposable
    {
        readonly ISyncProfileManager profileManager;
        readonly LazyInject<LocaleManager> localeManager;

        public SchoolProfileLocaleManager
        (
            ISyncProfileManager profileManager,
            LazyInject<LocaleManager> localeManager
        )
        {
            this.profileManager = profileManager;
            this.localeManager = localeManager;
        }

        public void Initialize()
        {
            // No profile is selected yet, so nothing is applied until onSelected fires.
            if (profileManager.Current != null)
            {
                RefreshProfileLocale(profileManager.Current);
            }

            profileManager.onSelected += RefreshProfileLocale;
            profileManager.onUpdated += RefreshProfileLocale;
        }

        public void Dispose()
        {
            profileManager.onSelected -= RefreshProfileLocale;
            profileManager.onUpdated -= RefreshProfileLocale;
        }

        /// <summary>
        /// Example: profile culture "en-US" and new UI locale "fr-FR" give differing names, so the
        /// profile is set to fr-FR and saved.
        /// </summary>
        public void OnLocaleSet(Glocale locale, Glocale localeUI)
        {
            IProfile currentProfile = profileManager.Current;

            if (currentProfile == null)
            {
                return;
            }

            if (currentProfile.GetCultureName() != localeUI.CultureName)
            {
                currentProfile.SetCulture(localeUI.CultureInfo);
                // Unsubscribing around Update keeps the onUpdated event from calling
                // RefreshProfileLocale and setting the locale again while it is being set.
                profileManager.onUpdated -= RefreshProfileLocale;
                profileManager.Update(currentProfile);
                profileManager.onUpdated += RefreshProfileLocale;
            }
        }

        /// <summary>
        /// Profiles other than the current one are ignored. Example: a current profile holding
        /// "de-DE" with no matching available locale is given the current UI culture instead, say
        /// "en-US".
        /// </summary>
        void RefreshProfileLocale(IProfile profile)
        {
            if (profileManager.Current == profile)
            {
                if (localeManager.Value.AvailableLocales.Any(l => l.CultureName == profile.GetCultureName()))
                {
                    // The UI locale is set before the main locale, both from the profile's
                    // culture.
                    localeManager.Value.SetLocaleUI(profile.GetCulture());
                    localeManager.Value.SetLocale(profile.GetCulture());
                }
                else
                {
                    profile.SetCulture((CultureInfo)localeManager.Value.CurrentLocaleUI);
                }
            }
        }
    }
}
