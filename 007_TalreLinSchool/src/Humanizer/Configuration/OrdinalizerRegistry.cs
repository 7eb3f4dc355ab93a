/*
 * Maps language codes to ordinalizers, which turn numbers into ordinal forms. Ten languages have
 * their own implementation. Any other culture gets the single default ordinalizer instance passed
 * to the base.
 */
using Humanizer.Localisation.Ordinalizers;

namespace Humanizer.Configuration
{
    internal class OrdinalizerRegistry : LocaliserRegistry<IOrdinalizer>
    {
        /// <summary>
        /// Unlike the factory-based registries, the fallback here is one shared instance.
        /// </summary>
        public OrdinalizerRegistry()
            : base(new DefaultOrdinalizer())
        {
            Register("de", new GermanOrdinalizer());
            Register("en", new EnglishOrdinalizer());
            Register("es", new SpanishOrdinalizer());
            Register("it", new ItalianOrdinalizer());
            Register("nl", new DutchOrdinalizer());
            Register("pt", new PortugueseOrdinalizer());
            Register("ro", new RomanianOrdinalizer());
            Register("ru", new RussianOrdinalizer());
            Register("tr", new TurkishOrdinalizer());
            Register("uk", new UkrainianOrdinalizer());
        }
    }
}
