using System.Globalization;
using Humanizer.Configuration;

namespace Humanizer
{
    public static class NumberToWordsExtension
    {
        /// <summary>
        /// 213 -> "two hundred and thirteen", in the culture's words (the current UI culture when null).
        /// </summary>
        public static string ToWords(this int number, CultureInfo culture = null)
        {
            return Configurator.GetNumberToWordsConverter(culture).Convert(number);
        }

        /// <summary>
        /// 213 -> "2 hundreds + 1 ten + 3 units", with the culture's place names.
        /// </summary>
        public static string ToWordsDecomposed(this int number, ShowDigitQuantityAs showDigitQuantityAs,
            DecompositionSeparator decompositionSeparator, CultureInfo culture)
        {
            return Configurator.GetNumberDecomposer(culture).Convert(number, showDigitQuantityAs, decompositionSeparator);
        }
    }
}
