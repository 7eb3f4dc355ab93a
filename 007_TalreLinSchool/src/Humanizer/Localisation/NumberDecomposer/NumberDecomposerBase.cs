using System.Collections.Generic;
using System.Globalization;
using Humanizer.Configuration;

namespace Humanizer.Localisation.NumberDecomposer
{
    /// <summary>
    /// Splits a number into its places, units to thousands, each term a quantity and the place's name:
    /// "2 hundreds + 1 ten + 3 units". The thousands place takes all that is above it ("12 thousands").
    /// Places holding zero are left out, but 0 itself is "0 units". Omitted options are the first value of
    /// their enum: quantities in words, an equation, the nominative.
    /// </summary>
    internal abstract class NumberDecomposerBase : INumberDecomposer
    {
        private static readonly int[] Places = { 1, 10, 100, 1000 };

        private readonly CultureInfo culture;
        private readonly string[] singularNames;
        private readonly string[] pluralNames;

        protected NumberDecomposerBase(string localeCode, string[] singularNames, string[] pluralNames)
        {
            culture = new CultureInfo(localeCode);
            this.singularNames = singularNames;
            this.pluralNames = pluralNames;
        }

        public string Convert(int number)
        {
            return Convert(number, default(ShowDigitQuantityAs), default(DecompositionSeparator), default(GrammaticalCase));
        }

        public string Convert(int number, DecompositionSeparator decompositionSeparator)
        {
            return Convert(number, default(ShowDigitQuantityAs), decompositionSeparator, default(GrammaticalCase));
        }

        public string Convert(int number, ShowDigitQuantityAs showDigitQuantityAs)
        {
            return Convert(number, showDigitQuantityAs, default(DecompositionSeparator), default(GrammaticalCase));
        }

        public string Convert(int number, ShowDigitQuantityAs showDigitQuantityAs, DecompositionSeparator decompositionSeparator)
        {
            return Convert(number, showDigitQuantityAs, decompositionSeparator, default(GrammaticalCase));
        }

        public string Convert(int number, ShowDigitQuantityAs showDigitQuantityAs, DecompositionSeparator decompositionSeparator,
            GrammaticalCase grammaticalCase)
        {
            var terms = new List<string>();
            for (int digitIndex = Places.Length - 1; digitIndex >= 0; digitIndex--)
            {
                int digitValue = digitIndex == Places.Length - 1 ? number / Places[digitIndex] : number / Places[digitIndex] % 10;
                if (digitValue == 0 && (number != 0 || digitIndex != 0))
                    continue;

                string quantity = showDigitQuantityAs == ShowDigitQuantityAs.Numbers
                    ? digitValue.ToString(culture)
                    : Configurator.GetNumberToWordsConverter(culture).Convert(digitValue, GetPlaceGender(digitIndex));
                terms.Add(quantity + " " + GetPlaceValueName(digitValue, digitIndex, grammaticalCase));
            }

            return string.Join(decompositionSeparator == DecompositionSeparator.Equation ? " + " : ", ", terms);
        }

        public string GetPlaceValueName(int digitValue, int digitIndex)
        {
            return GetPlaceValueName(digitValue, digitIndex, GrammaticalCase.Nominative);
        }

        /// <summary>
        /// The singular name goes with one, the plural with every other quantity.
        /// </summary>
        public virtual string GetPlaceValueName(int digitValue, int digitIndex, GrammaticalCase grammaticalCase)
        {
            return digitValue == 1 ? singularNames[digitIndex] : pluralNames[digitIndex];
        }

        /// <summary>
        /// The gender the quantity's words take to agree with the place's name.
        /// </summary>
        protected virtual GrammaticalGender GetPlaceGender(int digitIndex)
        {
            return GrammaticalGender.Masculine;
        }
    }
}
