/*
 * Builds a place-value Achievement from a resource of the form
 * Placevalue_Type_Expression[_DisplayType]. An expression without 'x' is evaluated first; a
 * decimal result, or a match on the decimal alternative, must lie between 0.001 and 10 and is
 * stored multiplied by 1000 with IsDecimal set. Any other expression is solved through
 * EquationQuizUtility. The component compares by value, and every failure after the regex match
 * becomes a FormatException with the syntax message.
 */
using System;
using System.Text.RegularExpressions;
using TalreLin.School.Core.Achievements.Components;
using TalreLin.School.Core.Tools.PlaceValueCube.Model;
using Humanizer;
using UnityEngine;
using valrovia.Expressions;
using VALROVIA.Achievements;
using Zenject;
using TalreLin.School.Core.Utilities;

namespace TalreLin.School.Core.Achievements.Loaders
{
    public class AchievementPlaceValueLoader : IAchievementLoader
    {
        private const string message =
            "{0} is invalid, correct syntax is Placevalue_Type_TargetExpression_[DisplayType] where Type=(Audio,Text), TargetExpression can be an expression and DisplayTypeEnum={{{1}}}";

        /// <summary>
        /// The first expression alternative has no '.', so the decimal group only matches when a
        /// dot is needed. Example: in "placevalue_text_1.5" the first alternative stops at "1",
        /// fails to reach the end, and the decimal alternative takes "1.5".
        /// </summary>
        private static readonly string pattern =
            $@"(?<name>placevalue)_(?<type>(Audio|Text))_(?<expression>(([\dx+\-/*=()])+)|(?<decimal>(([\dx+\-/*=().])+)))(_(?<displaytype>({DisplayTypeUtility.Pattern})))?$";

        public bool Supports(string achievementResource)
        {
            // A null culture makes StartsWith use the current culture, ignoring case.
            return achievementResource.StartsWith("placevalue", true, null);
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
                achievement.name = resource;
                achievement.ThumbnailType =
                    match.Groups["type"].Value.Equals("audio", StringComparison.OrdinalIgnoreCase)
                        ? AchievementThumbnailType.Speaker
                        : AchievementThumbnailType.StarAndExclamation;

                var achievementComponent = achievement.AddComponent<AchievementPlaceValue>();
                var expression = match.Groups["expression"].Value;

                // Expressions containing 'x' are not evaluated here, leaving result null.
                var result = expression.IndexOf("x", StringComparison.OrdinalIgnoreCase) < 0
                    ? new Expression(expression).Evaluate()
                    : null;
                // A double counts as decimal when truncating it changes it. Example: 1.5 versus 1
                // is decimal; 3.0 versus 3 is not.
                bool isDecimalExpression = result != null && result.GetType().Equals(typeof(double))
                    ? ((double)result == (int)(double)result ? false : true) : false;

                if (match.Groups["decimal"].Success || isDecimalExpression)
                {
                    // A null result here, from an expression with 'x' that matched the decimal
                    // group, fails the unboxing cast and also ends in the catch.
                    if ((double)result > 10 || (double)result < 0.001f)
                    {
                        throw new FormatException("");
                    }

                    // Going through decimal rounds the double to 15 significant digits before
                    // scaling, so 2.345 becomes exactly 2345 before the int truncation.
                    achievementComponent.Target = new PlaceValueNumber((int)((decimal)(double)result * 1000));
                    achievementComponent.IsDecimal = true;
                }
                else
                {
                    // Whole-number targets, with or without 'x', go through SolveEquation.
                    achievementComponent.Target = new PlaceValueNumber(EquationQuizUtility.SolveEquation(expression));
                }

                // Value mode checks the number the cubes represent.
                achievementComponent.EquivalenceMode = AchievementEquivalenceMode.Value;
                achievementComponent.Expression = expression;

                if (match.Groups["displaytype"].Success)
                {
                    achievementComponent.DisplayType =
                        (DisplayTypeEnum)Enum.Parse(
                            typeof(DisplayTypeEnum),
                            match.Groups["displaytype"].Value,
                            true);
                }
            }
            catch (Exception)
            {
                // Both the range check's empty message and any parse error are replaced by the
                // syntax message.
                throw new FormatException(
                    string.Format(message,
                    resource,
                    DisplayTypeUtility.List));
            }

            return achievement;
        }
    }
}
