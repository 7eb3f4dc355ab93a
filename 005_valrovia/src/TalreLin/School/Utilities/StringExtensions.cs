/*
 * String helpers: one capitalizes the first character, the other upper-cases text while stripping
 * combining accents and turning space separators into underscores.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

namespace TalreLin.School.Utilities
{
    public static class StringExtensions
    {
        /// <summary>
        /// Upper-cases only the first character and keeps the rest unchanged; an empty string
        /// throws, since index 0 is read.
        /// </summary>
        public static string ToTitleCase(this string str)
        {
            return $"{char.ToUpperInvariant(str[0])}{str.Substring(1)}";
        }

        public static string ToUpperWithoutDiacritics(this string text)
        {
            // FormD splits an accented letter into its base letter plus a combining mark, so "é"
            // becomes "e" and a NonSpacingMark that the loop drops; "café au lait" ends up as
            // "CAFE_AU_LAIT".
            text = text.Normalize(NormalizationForm.FormD);
            var stringBuilder = new StringBuilder();

            foreach (var c in text)
            {
                var category = System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c);

                if (category == System.Globalization.UnicodeCategory.SpaceSeparator)
                {
                    stringBuilder.Append('_');
                }
                else if (category != System.Globalization.UnicodeCategory.NonSpacingMark)
                {
                    stringBuilder.Append(char.ToUpperInvariant(c));
                }
            }

            // Recomposes the characters that remain, such as spacing or enclosing marks, which the
            // loop keeps.
            return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
