using System.Collections.Generic;
using System.Text.RegularExpressions;
using valrovia.Expressions;
using TalreLin.School.Utilities;

namespace TalreLin.School.Activities.SoundBlitz_Quiz
{
    public static class ExpressionSoundExtensions
    {
        /// <summary>
        /// The words NbrSoundMgr speaks for the expression, e.g. "3*4" gives "3", "BY", "4": numbers as
        /// they are, the signs as their word; brackets are not spoken.
        /// </summary>
        public static IEnumerable<string> ToSoundSentence(this Expression expression)
        {
            foreach (Match match in Regex.Matches(expression.Humanize(), @"\d+|[+\-*/=x]"))
            {
                switch (match.Value)
                {
                    case "+": yield return "PLUS"; break;
                    case "-": yield return "MINUS"; break;
                    case "*": yield return "BY"; break;
                    case "/": yield return "DIVIDED"; break;
                    case "=": yield return "EQUALS"; break;
                    case "x": yield return "QUESTION"; break;
                    default: yield return match.Value; break;
                }
            }
        }
    }
}
