using System.Text;


namespace VALROVIA.MathExpression
{
    public partial class MathExpressionFormatterBase
    {
        /// <summary>
        /// Formats only the symbols of a text that stand inside a math expression, between two operands
        /// (a digit or a bracket, spaces aside), so "Is 3.5*2 = 7?" becomes "Is 3,5×2 = 7?" in French and the
        /// sentence's own punctuation stays.
        /// </summary>
        public string FormatText(string text)
        {
            StringBuilder formattedText = new StringBuilder(text);

            for (int i = 0; i < text.Length; i++)
            {
                char localizedChar;
                if (localizations.TryGetValue(text[i], out localizedChar) && IsOperand(text, i, -1) && IsOperand(text, i, 1))
                {
                    formattedText[i] = localizedChar;
                }
            }
            return formattedText.ToString();
        }

        private static bool IsOperand(string text, int index, int step)
        {
            int i = index + step;
            while (i >= 0 && i < text.Length && text[i] == ' ')
            {
                i += step;
            }
            return i >= 0 && i < text.Length && (char.IsDigit(text[i]) || text[i] == (step < 0 ? ')' : '('));
        }
    }
}
