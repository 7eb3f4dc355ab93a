/*
 * Builds the spoken sentence for a time achievement. The base message is parsed into signed times,
 * and the first one becomes a clock sentence formatted for the current culture. Each later entry
 * is appended as a localized plus or minus word followed by an hours-and-minutes phrase built from
 * localized unit words.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TalreLin.School.Core.Tools.NumberSound;
using TalreLin.AccountServices.Localization;
using Humanizer;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementTextTime : AchievementTimeBase
    {
        public override string GetTextMessage()
        {
            var sb = new StringBuilder();

            var m_LTimeGoal = NumberTimeUtils.ParseSignedDateTimes(base.GetTextMessage());
            // The first parsed entry is the starting clock time; its sign is not used.
            var sentenceTime = GetTimeSentenceFromDateTime(m_LTimeGoal[0].dateTime);

            string plus = LegacyLocalizationManager.GetWithFallback("Math.Plus", "plus").ToLower();
            string minus = LegacyLocalizationManager.GetWithFallback("Math.Minus", "minus").ToLower();
            
            sb.Append(sentenceTime.Join(true));
            for (int i = 1; i < m_LTimeGoal.Count; i++)
            {
                var _newTime = GetAddTimeSentence(m_LTimeGoal[i].dateTime);
                // A sign of zero or more reads as plus and a negative sign reads as minus. The
                // duration phrase already ends in a space, so the result keeps a trailing space.
                sb.AppendFormat(" {0} {1}", m_LTimeGoal[i].sign >=0 ? plus : minus, _newTime);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Only the Hour and Minute of the time are used. A zero part is skipped entirely and a
        /// count above one selects the plural word, so 1h05 gives the hour count with the singular
        /// word and then the minute count with the plural word. Each phrase ends in a space.
        /// </summary>
        static string GetAddTimeSentence(DateTime _time)
        {
            var sb = new StringBuilder();
            int m_H = _time.Hour, m_M = _time.Minute;
            string hourWord = LegacyLocalizationManager.GetWithFallback("Gym.Activity.TimeMiniGame.Hour", "Hour");
            string hoursWord = LegacyLocalizationManager.GetWithFallback("Gym.Activity.TimeMiniGame.Hours", "Hours");
            string minuteWord = LegacyLocalizationManager.GetWithFallback("Gym.Activity.TimeMiniGame.Minute", "Minute");
            string minutesWord = LegacyLocalizationManager.GetWithFallback("Gym.Activity.TimeMiniGame.Minutes", "Minutes");

            if (m_H > 0)
                sb.AppendFormat("{0} {1} ", m_H.Humanize(DisplayTypeEnum.Words, null), (m_H > 1 ? hoursWord : hourWord).ToLower());
            if (m_M > 0)
                sb.AppendFormat("{0} {1} ", m_M.Humanize(DisplayTypeEnum.Words, null), (m_M > 1 ? minutesWord : minuteWord).ToLower());
            return sb.ToString();
        }

        TimeSentence GetTimeSentenceFromDateTime(DateTime _time)
        {
            // Falls back to the current UI culture when no locale manager was injected.
            var cultureInfo = localeManager != null ? localeManager.CurrentLocaleUI.CultureInfo : CultureInfo.CurrentUICulture;
            var manager = new NumberTimeManager();
            return manager.GetTime(_time, cultureInfo, NumberTimeManager.Style.Default);
        }
    }
}
