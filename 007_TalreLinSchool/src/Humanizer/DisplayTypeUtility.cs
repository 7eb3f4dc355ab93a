using System;
using System.Collections.Generic;
using System.Globalization;

namespace Humanizer
{
    public static class DisplayTypeUtility
    {
        /// <summary>
        /// The display type names as a regex alternation, for the achievement names' optional suffix.
        /// </summary>
        public static readonly string Pattern = string.Join("|", Enum.GetNames(typeof(DisplayTypeEnum)));

        /// <summary>
        /// The display type names for error messages.
        /// </summary>
        public static readonly string List = string.Join(",", Enum.GetNames(typeof(DisplayTypeEnum)));

        /// <summary>
        /// Writes the number as the display type says (see DisplayTypeEnum). The decomposed forms list the
        /// non-zero digits' place values ("200 + 10 + 3"); DecomposedWords puts brackets round them when there
        /// are several, so the decomposition reads as one number inside an expression.
        /// </summary>
        public static string Humanize(this int number, DisplayTypeEnum displayType, CultureInfo culture)
        {
            switch (displayType)
            {
                case DisplayTypeEnum.Words:
                    return number.ToWords(culture);
                case DisplayTypeEnum.DecomposedNumber:
                    return number.ToWordsDecomposed(ShowDigitQuantityAs.Numbers, DecompositionSeparator.Collection, culture);
                case DisplayTypeEnum.Numerical:
                    return number.ToString(culture);
            }

            string digits = number.ToString(CultureInfo.InvariantCulture);
            var terms = new List<string>();
            for (int i = 0; i < digits.Length; i++)
            {
                if (digits[i] != '0')
                    terms.Add(digits[i] + new string('0', digits.Length - 1 - i));
            }

            if (terms.Count == 0)
                terms.Add("0");

            if (displayType == DisplayTypeEnum.Decomposed)
                return string.Join("+", terms);
            string equation = string.Join(" + ", terms);
            return displayType == DisplayTypeEnum.DecomposedWords && terms.Count > 1 ? "(" + equation + ")" : equation;
        }
    }
}
