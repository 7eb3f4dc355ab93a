/*
 * Picks and remembers the application language at startup. Start tries three sources in order.
 * First a saved culture from data storage, then a match between the device's system language and
 * an available locale, and last a selection menu whose choice is applied and saved. It then
 * registers as a locale handler, so later UI locale changes are saved under the same key.
 */
using Ralvania.Profiles;
using System.Globalization;
using UnityEngine;
using VALROVIA.Glocalization;
using VALROVIA.Persistence;
using Zenject;

namespace TalreLin.School.Glocalization
{
    public class ApplicationLanguageController : MonoBehaviour, ILocaleHandler
    {
        private const string serializationKey = "ApplicationLanguage";

        [Inject] private LocaleManager localeManager;
        [Inject] private IDataStorage dataStorage;
        [Inject] private IProfileManager profileManager;
        [SerializeField] private LocaleSelectionMenu menuSelection;

        private void Start()
        { 
            if (TryLoadState(out var language)) 
            {
                ApplyLanguage(language);
            }
            else if (TryInitializeLanguageFromSystem(out language)) 
            {
                ApplyLanguage(language);
                PersistState(language);
            }
            else
            {
                // Reached only when neither a saved value nor the system language resolved; the
                // menu's choice is applied and saved the same way a system match is.
                menuSelection.onLocaleSelected += CultureInfo => 
                { 
                    ApplyLanguage(CultureInfo); 
                    PersistState(CultureInfo); 
                };

                menuSelection.SetVisible(true);
            }

            localeManager.RegisterLocaleHandler(this); 
        }

        private void ApplyLanguage(string culture)
        {
            // Applies nothing while a profile is current, though Start still persists the culture.
            if (profileManager.Current == null)
            {
                localeManager.SetLocale(culture);
                localeManager.SetLocaleUI(culture);
            }
        }

        private bool TryInitializeLanguageFromSystem(out string culture)
        {
            culture = null;

            foreach (var cultureInfo in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
            {
                // Unity's system language enum name is compared with each neutral culture's
                // English name. For example, "French" matches culture "fr", and the first
                // available locale with two-letter code "fr" wins.
                if (cultureInfo.EnglishName == Application.systemLanguage.ToString())
                {
                    foreach (var locale in localeManager.AvailableLocales)
                    {
                        if (locale.CultureInfo.TwoLetterISOLanguageName == cultureInfo.TwoLetterISOLanguageName)
                        {
                            culture = locale.CultureName;
                            return true; 
                        }
                    }
                }
            }

            return false;
        }

        private bool TryLoadState(out string culture)
        {
            culture = null;
            if (!dataStorage.HasKey(serializationKey))
                return false; 

            // Only the key's presence decides success; the stored value is returned as is.
            culture = dataStorage.GetString(serializationKey, "");
            return true;
        }

        private void PersistState(string culture)
        {
            dataStorage.SetString(serializationKey, culture);
        }

        public void OnLocaleSet(Glocale locale, Glocale localeUI)
        {
            // Persists the UI locale's culture, not the content locale's.
            PersistState(localeUI.CultureName);
        }

        private void OnDestroy()
        {
            localeManager.UnregisterLocaleHandler(this);
        }
    }
}
