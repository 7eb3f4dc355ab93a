/*
 * Stores the registered locales and four locale slots: current and default, for content and for
 * the UI. Each SetLocale or SetLocaleUI overload resolves its argument to a registered Glocale by
 * culture name, stores it, then tells every handler both current locales. The default setters tell
 * no one.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace VALROVIA.Glocalization
{
    /// <summary>
    /// Keeps the available locales, the current content locale and UI locale and their defaults,
    /// and tells every registered handler each time a current locale is set.
    /// </summary>
    public class LocaleManager
    {
        private readonly List<Glocale> locales = new List<Glocale>();
        private readonly List<ILocaleHandler> handlers = new List<ILocaleHandler>();

        public IEnumerable<Glocale> AvailableLocales => locales;

        public Glocale CurrentLocale { get; private set; }

        public Glocale CurrentLocaleUI { get; private set; }

        public Glocale DefaultLocale { get; private set; }

        public Glocale DefaultLocaleUI { get; private set; }

        public void RegisterLocale(Glocale locale)
        {
            locales.Add(locale);
        }

        public void UnregisterLocale(Glocale locale)
        {
            // Removing a locale leaves CurrentLocale and CurrentLocaleUI as they are, even when
            // one of them is that locale.
            locales.Remove(locale);
        }

        /// <summary>
        /// The available locale of that culture, or null.
        /// </summary>
        public Glocale GetLocale(CultureInfo cultureInfo)
        {
            return GetLocale(cultureInfo.Name);
        }

        private Glocale GetLocale(string cultureName)
        {
            // Matches the culture name exactly. If a culture is registered twice the first wins,
            // and no match gives null.
            return locales.FirstOrDefault(l => l.CultureName == cultureName);
        }

        public void SetLocale(string cultureName)
        {
            // An unregistered culture name resolves to null, which is still stored and sent to the
            // handlers.
            SetLocale(GetLocale(cultureName));
        }

        public void SetLocale(CultureInfo cultureInfo)
        {
            SetLocale(GetLocale(cultureInfo));
        }

        public void SetLocale(Glocale locale)
        {
            CurrentLocale = locale;
            NotifyHandlers();
        }

        public void SetLocaleUI(string cultureName)
        {
            SetLocaleUI(GetLocale(cultureName));
        }

        public void SetLocaleUI(CultureInfo cultureInfo)
        {
            SetLocaleUI(GetLocale(cultureInfo));
        }

        public void SetLocaleUI(Glocale locale)
        {
            CurrentLocaleUI = locale;
            NotifyHandlers();
        }

        public void SetDefaultLocale(Glocale locale)
        {
            DefaultLocale = locale;
        }

        public void SetDefaultLocaleUI(Glocale locale)
        {
            DefaultLocaleUI = locale;
        }

        public void RegisterLocaleHandler(ILocaleHandler handler)
        {
            // A handler can be added twice. It is then told twice per change, and one Unregister
            // removes only one entry.
            handlers.Add(handler);
        }

        public void UnregisterLocaleHandler(ILocaleHandler handler)
        {
            handlers.Remove(handler);
        }

        private void NotifyHandlers()
        {
            // A copy, as a handler may register or unregister handlers while being told.
            foreach (var handler in handlers.ToArray())
            {
                // Both current locales are sent whichever one changed, so a handler can't tell
                // from the call which was set.
                handler.OnLocaleSet(CurrentLocale, CurrentLocaleUI);
            }
        }
    }
}
