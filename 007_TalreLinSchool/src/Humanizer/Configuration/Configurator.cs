/*
 * Gives number-to-words converters and number decomposers by culture, each from its own registry.
 * The number extensions go through here, and so does NumberDecomposerBase when it writes
 * quantities in words.
 */
using System.Globalization;
using Humanizer.Localisation.NumberDecomposer;
using Humanizer.Localisation.NumberToWords;

namespace Humanizer.Configuration
{
    /// <summary>
    /// Holds the registries the number extensions take their converter and decomposer from.
    /// </summary>
    internal static class Configurator
    {
        /// <summary>
        /// Static and created once, so every caller shares these two registries for the program's
        /// whole life.
        /// </summary>
        private static readonly NumberToWordsConverterRegistry NumberToWordsConverters = new NumberToWordsConverterRegistry();
        private static readonly NumberDecomposerRegistry NumberDecomposers = new NumberDecomposerRegistry();

        internal static INumberToWordsConverter GetNumberToWordsConverter(CultureInfo culture)
        {
            return NumberToWordsConverters.ResolveForCulture(culture);
        }

        internal static INumberDecomposer GetNumberDecomposer(CultureInfo culture)
        {
            return NumberDecomposers.ResolveForCulture(culture);
        }
    }
}
