/*
 * Handles resources whose text before the first underscore names a FormulaAchieverType. Supports
 * accepts any "<name>_" prefix, ignoring case. Load parses that prefix into the enum, attaches the
 * matching component derived from AchievementTextBase, gives it the rest of the string as
 * m_Formula, and takes the achievement's description from that component's GetTextMessage. Audio
 * variants get a speaker thumbnail and the others a star.
 */
using System;
using System.Globalization;
using System.Linq;
using Humanizer;
using UnityEngine;
using VALROVIA.Achievements;
using Zenject;
using TalreLin.School.Core.Achievements.Components;

namespace TalreLin.School.Core.Achievements.Loaders
{
    public class AchievementTextBasedLoader : IAchievementLoader
    {
        /// <summary>
        /// Member names double as resource prefixes. A new member makes Supports accept it, but
        /// Load attaches a component only for the cases in its switch.
        /// </summary>
        public enum FormulaAchieverType
        {
            NOOM,
            COIN,
            BOND,
            NBRLINE,
            SQUARE100,
            SQUARE100AUDIO,
            TIMEAUDIO,
            TIMEDIGIT,
            TIMETEXT
        }

        /// <summary>
        /// Example: SQUARE100 yields "square100_". The trailing underscore keeps it from matching a
        /// resource that starts with "square100audio_".
        /// </summary>
        private static readonly string[] prefixes =
            Enum.GetNames(typeof(FormulaAchieverType)).Select(n => $"{n.ToLower()}_").ToArray();

        /// <summary>
        /// Used only in the error message.
        /// </summary>
        private static readonly string prefixesList = string.Join(",", Enum.GetNames(typeof(FormulaAchieverType)));

        public bool Supports(string achievementResource)
        {
            return prefixes.Any(p =>
                achievementResource.StartsWith(p, true, CultureInfo.InvariantCulture));
        }

        public IAchievement Load(string resource)
        {
            Achievement achievement = null;
            var description = resource;
            // The enum is parsed before the try, so an unknown prefix surfaces as Enum.Parse's own
            // exception rather than the FormatException below.
            var prefix = description.Split('_')[0];
            string formula = null;
            var type = (FormulaAchieverType)Enum.Parse(typeof(FormulaAchieverType), prefix, true);

            achievement = ScriptableObject.CreateInstance<Achievement>();
            try
            {
                // Everything after the first underscore. Example: "coin_half_10" gives the formula
                // "half_10".
                formula = description.Substring(description.IndexOf('_') + 1);

                AchievementTextBase achievementComponent = null;
                achievement.name = resource;
                achievement.ThumbnailType = AchievementThumbnailType.StarAndExclamation;
                // NOOM and COIN share AchievementTextFormula; the two time text types and
                // SQUARE100 keep the star thumbnail.
                switch (type)
                {
                    case FormulaAchieverType.NOOM:
                        achievementComponent = achievement.AddComponent<AchievementTextFormula>();
                        break;
                    case FormulaAchieverType.COIN:
                        achievementComponent = achievement.AddComponent<AchievementTextFormula>();
                        break;
                    case FormulaAchieverType.BOND:
                        achievementComponent = achievement.AddComponent<AchievementTextBond>();
                        break;
                    case FormulaAchieverType.NBRLINE:
                        achievementComponent = achievement.AddComponent<AchievementTextNumberLine>();
                        break;
                    case FormulaAchieverType.SQUARE100:
                        achievementComponent = achievement.AddComponent<AchievementTextCentrinette>();
                        break;
                    case FormulaAchieverType.SQUARE100AUDIO:
                        achievementComponent = achievement.AddComponent<AchievementTextCentrinette>();
                        achievement.ThumbnailType = AchievementThumbnailType.Speaker;
                        break;
                    case FormulaAchieverType.TIMEAUDIO:
                        achievementComponent = achievement.AddComponent<AchievementAudioTime>();
                        achievement.ThumbnailType = AchievementThumbnailType.Speaker;
                        break;
                    case FormulaAchieverType.TIMETEXT:
                        achievementComponent = achievement.AddComponent<AchievementTextTime>();
                        achievement.ThumbnailType = AchievementThumbnailType.StarAndExclamation;
                        break;
                    case FormulaAchieverType.TIMEDIGIT:
                        achievementComponent = achievement.AddComponent<AchievementTextTimeDigit>();
                        achievement.ThumbnailType = AchievementThumbnailType.StarAndExclamation;
                        break;
                }

                // Unity's bool conversion on the component. If no case matched, the achievement is
                // returned with no formula and no description.
                if (achievementComponent)
                {
                    achievementComponent.m_Formula = formula;
                    // m_Formula must be set first, since the description is built from it.
                    achievement.Description = achievementComponent.GetTextMessage();
                }
            }
            catch (Exception)
            {
                // Any failure while building the component or its message is reported with the
                // list of valid types.
                throw new FormatException($"{resource} is invalid, syntax is Type_Formula_Expression where type={{{prefixesList}}}, Formula={{HALF, DOUBLE, MINCOIN, WHATIS}}");
            }

            return achievement;
        }
    }
}
