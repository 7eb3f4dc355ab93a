/*
 * Maps cultures to converters that spell numbers out in words. Cultures without an entry get a
 * default converter built for that culture.
 */
using Humanizer.Localisation.NumberToWords;

namespace Humanizer.Configuration
{
    public class NumberToWordsConverterRegistry : LocaliserRegistry<INumberToWordsConverter>
    {
        /// <summary>
        /// Unlike the other registries, the fallback here receives the requested culture, so one
        /// default converter type can serve many cultures.
        /// </summary>
        public NumberToWordsConverterRegistry()
            : base(culture => new DefaultNumberToWordsConverter(culture))
        {
            Register("en", new EnglishNumberToWordsConverter());
            Register("es", new SpanishNumberToWordsConverter());
            Register("fi", new FinnishNumberToWordsConverter());
            // Belgian and Swiss French are keyed by full culture name, separate from the neutral
            // "fr" entry registered after them.
            Register("fr-BE", new FrenchBelgianNumberToWordsConverter());
            Register("fr-CH", new FrenchSwissNumberToWordsConverter());
            Register("fr", new FrenchNumberToWordsConverter());
            Register("nb-NO", new NorwegianBokmalNumberToWordsConverter());
            Register("nn-NO", new NorwegianNynorskNumberToWordsConverter());
        }
    }
}
