/*
 * Builds an Achievement with an AchievementSushi component from
 * Sushi_Type_Expression[_DisplayType]. The regex accepts only a fixed set of expression shapes,
 * and whichever named group matched decides the SushiExpressionType stored next to the raw
 * expression text. The thumbnail follows the type, and the optional display type is parsed
 * ignoring case. Failures after the match are rethrown as FormatException.
 */
using System;
using System.Text.RegularExpressions;
using Humanizer;
using UnityEngine;
using VALROVIA.Achievements;
using Zenject;
using TalreLin.School.Core.Achievements.Components;

namespace TalreLin.School.Core.Achievements.Loaders
{
    public class AchievementSushiLoader : IAchievementLoader
    {
        /// <summary>
        /// {0} is the resource and {1} the list of display types.
        /// </summary>
        private const string message =
            "{0} is invalid, correct syntax is Sushi_Type_TargetExpression_[DisplayType] where Type=(Audio,Text), TargetExpression where expression = [a*b, a/b, a*b*c, a, a+b*c, a*b+c, a*b+c*d, a+b] and DisplayTypeEnum=[{1}]";

        /// <summary>
        /// Alternatives are tried in order with backtracking against the end anchor. For example,
        /// in "3*4+5" the simple multiplication alternative takes "3*4", cannot reach the end, and
        /// the addition alternative then matches. The addition group allows a or a*b on each side
        /// of a single '+', which covers a+b, a*b+c, a+b*c and a*b+c*d.
        /// </summary>
        private static readonly string pattern =
            $@"(?<name>sushi)_(?<type>(AUDIO|TEXT))_(?<expression>(?<threefactormultiplication>(\d+\*\d+\*\d+))|(?<simplemultiplication>(\d+\*\d+))|(?<simpledivision>(\d+/\d+))|(?<simplemultiplicationaddition>((\d+\*\d+)|(\d+))\+((\d+\*\d+)|(\d+)))|(?<singlenumber>\d+))(_(?<displaytype>({DisplayTypeUtility.Pattern})))?$";

        public bool Supports(string achievementResource)
        {
            // Unlike the other loaders, this requires the underscore straight after the name.
            return achievementResource.StartsWith("sushi_", true, null);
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

                // The expression group holds only the arithmetic part, without the type or display
                // type.
                var achievementComponent = achievement.AddComponent<AchievementSushi>();
                achievementComponent.Expression = match.Groups["expression"].Value;
                // This chain must keep singlenumber as the final else. For example, 3*4+5 maps to
                // SimpleMultiplicationAddition and 7 maps to SingleNumber.
                achievementComponent.SushiExpressionType = match.Groups["threefactormultiplication"].Success
                    ? SushiExpressionType.ThreeFactorMultiplication
                    : match.Groups["simplemultiplication"].Success
                        ? SushiExpressionType.SimpleMultiplication
                        : match.Groups["simpledivision"].Success
                            ? SushiExpressionType.SimpleDivision
                            : match.Groups["simplemultiplicationaddition"].Success
                                ? SushiExpressionType.SimpleMultiplicationAddition
                                : SushiExpressionType.SingleNumber;

                // Omitted display types leave the component's default value.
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
                // Any parse failure is reported with the full syntax message.
                throw new FormatException(
                    string.Format(message, resource, DisplayTypeUtility.List));
            }

            return achievement;
        }
    }
}
