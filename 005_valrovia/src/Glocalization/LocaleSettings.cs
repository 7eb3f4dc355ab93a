using System;
using System.Collections.Generic;

namespace VALROVIA.Glocalization
{
    /// <summary>
    /// The locales offered, and the ones used for content and for the UI when nothing else is chosen.
    /// </summary>
    [Serializable]
    public class LocaleSettings
    {
        public List<Glocale> Locales = new List<Glocale>();
        public Glocale DefaultLocale;
        public Glocale DefaultLocaleUI;
    }
}
