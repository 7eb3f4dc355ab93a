/*
 * Swaps characters one for one using a table: Format replaces each character that is a key with
 * its value, and Unformat replaces each character that is a value with its key. Unlisted
 * characters pass through, so the output length equals the input length.
 */
using System.Collections.Generic;
using System.Text;


namespace VALROVIA.MathExpression
{
    /// <summary>
    /// a simple math expression formatter each character symbol with other localized symbol
    /// </summary>
    public partial class MathExpressionFormatterBase : IMathExpressionFormatter
    {
        private Dictionary<char, char> localizations;

        public MathExpressionFormatterBase(Dictionary<char, char> localizations)
        {
            this.localizations = localizations;
        }

        public string Format(string mathExpression)
        {
            StringBuilder formattedExpression = new StringBuilder();

            // A null expression makes the foreach throw a NullReferenceException.
            foreach (char character in mathExpression)
            {
                char localizedChar;
                if (localizations.TryGetValue(character, out localizedChar))
                {
                    formattedExpression.Append(localizedChar);
                }
                else
                {
                    formattedExpression.Append(character);
                }
            }
            return formattedExpression.ToString();
        }

        public string Unformat(string mathExpression)
        {
            StringBuilder formattedExpression = new StringBuilder();


            foreach (char character in mathExpression)
            {
                char defaultChar = '\0';
                // Scans every pair; if two keys share a value, the last one enumerated wins. With
                // the French table, "1,5∶3" becomes "1.5/3", and a comma that was already in the
                // plain text also turns into a period.
                foreach (KeyValuePair<char, char> pair in this.localizations)
                {
                    if (pair.Value == character)
                    {
                        defaultChar = pair.Key;
                    }
                }
                if (defaultChar != '\0')
                {
                    formattedExpression.Append(defaultChar);
                }
                else
                {
                    formattedExpression.Append(character);
                }
            }
            return formattedExpression.ToString();
        }
    }
}
