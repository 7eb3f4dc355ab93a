/*
 * Turns a resource of the form NoomFence_Type_Expression[_DisplayType] into an Achievement
 * carrying an AchievementNoomFence component. Supports checks only the prefix; Load validates the
 * whole string with the regex, picks the thumbnail from the type, works out an integer Result from
 * the expression and stores the optional display type. Any exception after the regex match is
 * rethrown as a FormatException with the syntax message.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Humanizer;
using UnityEngine;
using valrovia.Expressions;
using Zenject;
using VALROVIA.Achievements;
using TalreLin.School.Core.Achievements.Components;
using TalreLin.School.Core.Utilities;

namespace TalreLin.School.Core.Achievements.Loaders
{
    public class AchievementNoomFenceLoader : IAchievementLoader
    {
        /// <summary>
        /// Doubled braces are literal braces in string.Format; {0} is the resource and {1} the list
        /// of display types.
        /// </summary>
        private const string message = "{0} is invalid, correct syntax is NoomFence_Type_TargetExpression_[DisplayType] where Type={{Audio,Text}}, expression contains no variables and optional DisplayType={{{1}}}";

        /// <summary>
        /// The expression character class takes digits, 'x', + - / * =, parentheses and commas; the
        /// display type is optional and must end the string.
        /// </summary>
        private static readonly string pattern =
            $@"(?<name>noomfence)_(?<type>(audio|text))_(?<expression>([\d+,x,+,\-,/,*,=,(,)])+)(_(?<displaytype>({DisplayTypeUtility.Pattern})))?$";

        public bool Supports(string achievementResource)
        {
            // Case-insensitive prefix test using the invariant culture.
            return achievementResource.StartsWith(
                "noomfence", true, CultureInfo.InvariantCulture);
        }

        public IAchievement Load(string resource)
        {
            var match = Regex.Match(resource, pattern, RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                throw new FormatException(string.Format(message, resource, DisplayTypeUtility.List));
            }

            var achievement = ScriptableObject.CreateInstance<Achievement>();
            try
            {
                var achievementComponent = achievement.AddComponent<AchievementNoomFence>();
                achievement.name = resource;
                achievement.ThumbnailType =
                    match.Groups["type"].Value.Equals("audio", StringComparison.OrdinalIgnoreCase)
                        ? AchievementThumbnailType.Speaker
                        : AchievementThumbnailType.StarAndExclamation;

                var expression = match.Groups["expression"].Value;
                // Expressions containing 'x' are solved as equations; others are evaluated
                // directly. Either way the (int) cast drops any fractional part.
                achievementComponent.Result = expression.ToLower().Contains('x') ? (int)EquationQuizUtility.SolveEquation(expression) : (int)Convert.ToDouble(new Expression(expression).Evaluate(), CultureInfo.InvariantCulture);
                achievementComponent.Expression = expression;

                if (match.Groups["displaytype"].Success)
                {
                    // Case-insensitive parse, so "text" and "Text" name the same member.
                    achievementComponent.DisplayType =
                        (DisplayTypeEnum)Enum.Parse(
                            typeof(DisplayTypeEnum),
                            match.Groups["displaytype"].Value,
                            true);
                }

            }
            catch (Exception)
            {
                // The original exception is replaced, so callers only see the syntax message.
                throw new FormatException(
                    string.Format(message,
                        resource,
                        DisplayTypeUtility.List));
            }

            return achievement;
        }
    }
}
