using System;
using System.Collections.Generic;

namespace VALROVIA.Glocalization
{
    /// <summary>
    /// Holds the loaded localizations of each locale, and gives those of the current UI locale.
    /// </summary>
    public class LocalizationManager
    {
        private readonly LocaleManager localeManager;
        private readonly LocalizationModuleManager moduleManager;
        private readonly Dictionary<Glocale, Dictionary<string, string>> localizations = new Dictionary<Glocale, Dictionary<string, string>>();

        public LocalizationManager(LocaleManager localeManager, LocalizationModuleManager moduleManager)
        {
            this.localeManager = localeManager;
            this.moduleManager = moduleManager;
        }

        public bool IsLocaleLoaded(Glocale locale)
        {
            return localizations.ContainsKey(locale);
        }

        /// <summary>
        /// Reads the locale's modules in order.
        /// </summary>
        public void LoadLocalizations(Glocale locale)
        {
            var entries = new Dictionary<string, string>();
            foreach (var module in locale.LocalizationModules)
            {
                moduleManager.Read(module, entries);
            }
            localizations[locale] = entries;
        }

        public void UnloadLocalizations(Glocale locale)
        {
            localizations.Remove(locale);
        }

        public T Get<T>(string key)
        {
            return (T)Get(typeof(T), key);
        }

        /// <summary>
        /// The localization of the key in the current UI locale, or null when that locale is not
        /// loaded or lacks the key.
        /// </summary>
        public object Get(Type type, string key)
        {
            if (localizations.TryGetValue(localeManager.CurrentLocaleUI, out var entries) && entries.TryGetValue(key, out var value))
            {
                return moduleManager.Convert(type, value);
            }
            return null;
        }
    }
}
