/*
 * Exposes the locale settings together with an enumerable of glocalization modules.
 */
using System.Collections.Generic;
using VALROVIA.Glocalization;

namespace TalreLin.School.Glocalization
{
    public interface IGlocalizationSettings
    {
        LocaleSettings LocaleSettings { get; }
        IEnumerable<GlocalizationModule> GlocaleLocalizationModules { get; }
    }
}
