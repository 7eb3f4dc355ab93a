/*
 * Maps the language Unity reports for the system to a CultureInfo using a fixed table of culture
 * names. Any language missing from the table falls back to en-US and logs a warning. Every call
 * builds a new CultureInfo.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace TalreLin.TextToSpeech
{
    public static class SystemCultureHelper
    {
        public static CultureInfo GetSystemCultureInfo()
        {
            var lang = Application.systemLanguage;

            if (LanguageCultureMap.TryGetValue(lang, out var culture))
            {
                return new CultureInfo(culture);
            }

            // The warning names the SystemLanguage value that had no entry.
            Debug.LogWarning($"Langue non mappée : {lang}, fallback en en-US");
            return new CultureInfo("en-US");
        }

        /// <summary>
        /// Declared after the method, but static initializers run before the class is first used,
        /// so the table is filled before any lookup. Each language maps to one regional culture:
        /// Portuguese gives pt-PT and Norwegian gives nb-NO. Languages such as Swedish are not
        /// listed and take the fallback.
        /// </summary>
        private static readonly Dictionary<SystemLanguage, string> LanguageCultureMap = new Dictionary<SystemLanguage, string>
        {
            { SystemLanguage.English, "en-US" },
            { SystemLanguage.French, "fr-FR" },
            { SystemLanguage.German, "de-DE" },
            { SystemLanguage.Spanish, "es-ES" },
            { SystemLanguage.Italian, "it-IT" },
            { SystemLanguage.Russian, "ru-RU" },
            { SystemLanguage.Japanese, "ja-JP" },
            { SystemLanguage.Korean, "ko-KR" },
            { SystemLanguage.ChineseSimplified, "zh-CN" },
            { SystemLanguage.ChineseTraditional, "zh-TW" },
            { SystemLanguage.Portuguese, "pt-PT" },
            { SystemLanguage.Arabic, "ar-SA" },
            { SystemLanguage.Dutch, "nl-NL" },
            { SystemLanguage.Polish, "pl-PL" },
            { SystemLanguage.Finnish, "fi-FI" },
            { SystemLanguage.Norwegian, "nb-NO" },
        };
    }
}
