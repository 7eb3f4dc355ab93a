/*
 * Wraps the external word engine, reached through the HumanizerLib alias because it shares the
 * Humanizer namespace with this code. Each call passes the converter's fixed culture. Subclasses
 * differ only in the locale code they hand to the protected constructor.
 */
extern alias HumanizerLib;
using System.Globalization;
using Lib = HumanizerLib::Humanizer;

namespace Humanizer.Localisation.NumberToWords
{
    /// <summary>
    /// Hands the number on to the word engine with this converter's culture.
    /// </summary>
    internal class DefaultNumberToWordsConverter : INumberToWordsConverter
    {
        private readonly CultureInfo culture;

        public DefaultNumberToWordsConverter(CultureInfo culture)
        {
            this.culture = culture;
        }

        protected DefaultNumberToWordsConverter(string localeCode)
            : this(new CultureInfo(localeCode))
        {
        }

        public string Convert(long number)
        {
            return Lib.NumberToWordsExtension.ToWords(number, culture);
        }

        public string Convert(long number, GrammaticalGender gender)
        {
            // The gender is cast through its int value, so this GrammaticalGender must keep the
            // same member order as the engine's.
            return Lib.NumberToWordsExtension.ToWords(number, (Lib.GrammaticalGender)(int)gender, culture);
        }

        public string ConvertToOrdinal(int number)
        {
            return Lib.NumberToWordsExtension.ToOrdinalWords(number, culture);
        }

        public string ConvertToOrdinal(int number, GrammaticalGender gender)
        {
            return Lib.NumberToWordsExtension.ToOrdinalWords(number, (Lib.GrammaticalGender)(int)gender, culture);
        }
    }
}
