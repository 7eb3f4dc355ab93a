/*
 * Applies a locale configuration to the locale and localization managers. The scriptable installer
 * resolves the settings manager and passes it a settings asset without overriding the current
 * locale. The manager then syncs registered locales with the settings and replaces each listed
 * locale's modules. Finally it reloads localizations for every configured locale. The plain class
 * and the scriptable object are two sources for the same settings interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VALROVIA.Glocalization;

namespace TalreLin.School.Glocalization
{
    [CreateAssetMenu(fileName = "GlocalizationSettingsInstaller", menuName = "TalreLin/Glocalization/Create GlocalizationSettingsInstaller", order = 0)]
    public class GlocalizationScriptableInstaller : global::Zenject.ScriptableObjectInstaller
    {
        [SerializeField] GlocalizationSettingsScriptableObject glocalizationSettings;
        
        public override void InstallBindings()
        {
            // Resolve runs during binding, so the settings manager must already be bound; false
            // keeps the current locale and UI locale.
            Container.Resolve<GlocalizationSettingsManager>().SetGlocaleSettings(glocalizationSettings, false);
        }
    }
    
    public class GlocalizationSettings : IGlocalizationSettings
    {
        public LocaleSettings LocaleSettings { get; }
        
        public IEnumerable<GlocalizationModule> GlocaleLocalizationModules { get; }
        
        /// <summary>
        /// Stores the given references directly; nothing is validated.
        /// </summary>
        public GlocalizationSettings(LocaleSettings localeSettings, IEnumerable<GlocalizationModule> glocaleLocalizationModules)
        {
            LocaleSettings = localeSettings;
            GlocaleLocalizationModules = glocaleLocalizationModules;
        }
    }
    
    public class GlocalizationSettingsManager
    {
        LocalizationManager localizationManager;
        LocaleManager localeManager;
        
        public GlocalizationSettingsManager(LocalizationManager localizationManager, LocaleManager localeManager)
        {
            this.localizationManager = localizationManager;
            this.localeManager = localeManager;
        }
        
        /// <summary>
        /// Order matters: locales are registered before SetModules looks them up by culture, and
        /// loading comes last so it uses the new modules.
        /// </summary>
        public void SetGlocaleSettings(IGlocalizationSettings localizationSettings, bool overrideCurrentLocale = true)
        {
            // First register all the new locales contained in the settings and the selected one as current
            SetLocales(localizationSettings.LocaleSettings, overrideCurrentLocale);
            
            // Assign all the modules of each locale defined in the settings
            SetModules(localizationSettings.GlocaleLocalizationModules);
            
            // Load all the localizations
            foreach (var locale in localizationSettings.LocaleSettings.Locales)
            {
                // A loaded locale is unloaded first so its localizations are rebuilt from the new
                // modules rather than kept.
                if (localizationManager.IsLocaleLoaded(locale))
                {
                    localizationManager.UnloadLocalizations(locale);
                }
                localizationManager.LoadLocalizations(locale);
            }
        }

        private void SetModules(IEnumerable<GlocalizationModule> glocaleLocalizationModules)
        {
            foreach (var glocaleLocalization in glocaleLocalizationModules)
            {
                // Modules are replaced, not merged; locales with no entry in the settings keep
                // their existing modules.
                var locale = localeManager.GetLocale(glocaleLocalization.glocale.CultureInfo);
                locale.LocalizationModules.Clear();
                
                foreach (var localizationModule in glocaleLocalization.localizationModule)
                {
                    locale.LocalizationModules.Add(localizationModule);
                }
            }
        }

        private void SetLocales(LocaleSettings localeSettings, bool overrideCurrentLocale = true)
        { 
            foreach (var glocale in localeSettings.Locales)
            {
                // Registers only locales not already available, so repeated calls add no
                // duplicates.
                if (localeManager.AvailableLocales.All(g => g != glocale))
                {
                    localeManager.RegisterLocale(glocale);
                }
            }
            
            // Override the selected locale
            if (overrideCurrentLocale)
            {
                var currentLocale = localeManager.CurrentLocale;
                var currentLocaleUI = localeManager.CurrentLocaleUI;
                
                // Set the correct locale
                if (localeSettings.Locales.Contains(currentLocale))
                {
                    // A current locale still listed in the settings is kept. Otherwise the
                    // settings default is used: current "fr" with settings {en, fi} falls back to
                    // the default.
                    localeManager.SetLocale(currentLocale);
                }
                else
                {
                    localeManager.SetLocale(localeSettings.DefaultLocale);
                }
                
                // The manager default changes only when it differs and that locale is registered.
                if (localeManager.DefaultLocale != localeSettings.DefaultLocale && localeManager.AvailableLocales.Contains(localeSettings.DefaultLocale))
                {
                    localeManager.SetDefaultLocale(localeSettings.DefaultLocale);
                }
                
                // Set the correct locale UI
                if (localeSettings.Locales.Contains(currentLocaleUI))
                {
                    localeManager.SetLocaleUI(currentLocaleUI);
                }
                else
                {
                    localeManager.SetLocaleUI(localeSettings.DefaultLocaleUI);
                }
                
                if (localeManager.DefaultLocaleUI != localeSettings.DefaultLocaleUI && localeManager.AvailableLocales.Contains(localeSettings.DefaultLocaleUI))
                {
                    localeManager.SetDefaultLocaleUI(localeSettings.DefaultLocaleUI);
                }
            }
            
            try {
                // Remove locales not contained in the Scriptable Object
                foreach (var glocale in localeManager.AvailableLocales.ToArray().Where(g => !localeSettings.Locales.Contains(g)))
                {
                    localeManager.UnregisterLocale(glocale);
                }
            }
            catch(Exception e)
            {
                // Writes the exception to standard output, then rethrows it unchanged.
                Console.WriteLine(e);
                throw;
            }
        }
    }
    
    [CreateAssetMenu(fileName = "GlocalizationSettings", menuName = "TalreLin/Glocalization/Create GlocalizationSettings", order = 0)]
    public class GlocalizationSettingsScriptableObject : ScriptableObject, IGlocalizationSettings
    {
        [SerializeField]
        LocaleSettings localeSettings;
        
        public LocaleSettings LocaleSettings => localeSettings;

        /// <summary>
        /// Returns the serialized list itself, typed as a sequence.
        /// </summary>
        public IEnumerable<GlocalizationModule> GlocaleLocalizationModules => glocaleLocalizationModules;
        
        [SerializeField]
        List<GlocalizationModule> glocaleLocalizationModules = new List<GlocalizationModule>();
    }
}
