using System;
using System.Collections.Generic;
using System.Globalization;

namespace Humanizer.Configuration
{
    /// <summary>
    /// Holds one localiser per locale code and a default for every other culture.
    /// </summary>
    public class LocaliserRegistry<TLocaliser> where TLocaliser : class
    {
        private readonly Dictionary<string, TLocaliser> localisers = new Dictionary<string, TLocaliser>();
        private readonly Func<CultureInfo, TLocaliser> defaultLocaliser;

        public LocaliserRegistry(TLocaliser defaultLocaliser)
            : this(culture => defaultLocaliser)
        {
        }

        public LocaliserRegistry(Func<CultureInfo, TLocaliser> defaultLocaliser)
        {
            this.defaultLocaliser = defaultLocaliser;
        }

        public void Register(string localeCode, TLocaliser localiser)
        {
            localisers[localeCode] = localiser;
        }

        /// <summary>
        /// A null culture means the current UI culture. The culture is looked up by name, then through its
        /// parents ("fr-BE", then "fr"); when none is registered the default is made for the culture asked.
        /// </summary>
        public TLocaliser ResolveForCulture(CultureInfo culture)
        {
            culture = culture ?? CultureInfo.CurrentUICulture;
            for (var c = culture; !string.IsNullOrEmpty(c.Name); c = c.Parent)
            {
                if (localisers.TryGetValue(c.Name, out var localiser))
                    return localiser;
            }

            return defaultLocaliser(culture);
        }
    }
}
