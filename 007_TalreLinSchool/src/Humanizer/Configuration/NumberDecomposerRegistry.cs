/*
 * Maps cultures to objects that break numbers into parts, with English as the fallback for any
 * culture not listed.
 */
using Humanizer.Localisation.NumberDecomposer;

namespace Humanizer.Configuration
{
    internal class NumberDecomposerRegistry : LocaliserRegistry<INumberDecomposer>
    {
        /// <summary>
        /// The fallback factory ignores the culture it receives and always builds a new English
        /// decomposer.
        /// </summary>
        public NumberDecomposerRegistry()
            : base(culture => new EnglishNumberDecomposer())
        {
            Register("en", new EnglishNumberDecomposer());
            Register("fi", new FinnishNumberDecomposer());
            Register("nb", new NorwegianBokmalNumberDecomposer());
            Register("nn", new NorwegianNynorskNumberDecomposer());
            Register("fr", new FrenchNumberDecomposer());
            Register("es", new SpanishNumberDecomposer());
        }
    }
}
