/*
 * Holds a fixed table of per-culture character-substitution formatters and picks one for the
 * current UI culture or for a given culture. Lookup tries the culture's own name, then each parent
 * in turn. It falls back to the invariant entry, whose empty table leaves text unchanged.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using System.Globalization;

namespace VALROVIA.MathExpression
{
    public static class MathExpressionFormatter
    {

        /// <summary>
        /// English uses ÷ and ×; French, Finnish and Norwegian use ∶ for division and also turn the
        /// decimal point into a comma.
        /// </summary>
        private static Dictionary<string, IMathExpressionFormatter> cultureFormatterMap = new Dictionary<string, IMathExpressionFormatter>{
            {CultureInfo.InvariantCulture.Name, new MathExpressionFormatterBase(new Dictionary<char, char>
                {
                })},
            {CultureInfo.GetCultureInfo("en").Name, new MathExpressionFormatterBase(new Dictionary<char, char>
                {
                    {'/','÷'},
                    {'*','×'}
                })},
            {CultureInfo.GetCultureInfo("fr").Name, new MathExpressionFormatterBase(new Dictionary<char, char>
                {
                    {'/','∶'},
                    {'*','×'},
                    {'.',','}
                })},
            {CultureInfo.GetCultureInfo("fi").Name, new MathExpressionFormatterBase(new Dictionary<char, char>
                {
                    {'/','∶'},
                    {'*','⋅'},
                    {'.',','}
                })},
            {CultureInfo.GetCultureInfo("no").Name, new MathExpressionFormatterBase(new Dictionary<char, char>
                {
                    {'/','∶'},
                    {'*','⋅'},
                    {'.',','}
        })}
        };

        public static string Format(string mathExpression)
        {
            return FindFormatter(CultureInfo.CurrentUICulture).Format(mathExpression);
        }

        public static string Unformat(string mathExpression)
        {
            return FindFormatter(CultureInfo.CurrentUICulture).Unformat(mathExpression);
        }

        public static string Format(string mathExpression, CultureInfo culture)
        {
            return FindFormatter(culture).Format(mathExpression);
        }

        /// <summary>
        /// For example, "fr-CA" is not a key but its parent "fr" is, so the French formatter is
        /// returned. For "de-DE", neither it nor "de" matches, and the climb ends when the name
        /// becomes empty.
        /// </summary>
        private static IMathExpressionFormatter FindFormatter(CultureInfo culture)
        {
            while (!string.IsNullOrEmpty(culture?.Name))
            {
                IMathExpressionFormatter formatter = null;
                if (cultureFormatterMap.TryGetValue(culture.Name, out formatter))
                {
                    return formatter;
                }
                culture = culture.Parent;
            }

            // Also reached when culture is null.
            return cultureFormatterMap[CultureInfo.InvariantCulture.Name];
        }
    }
}
