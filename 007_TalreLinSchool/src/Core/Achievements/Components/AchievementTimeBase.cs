/*
 * Base for time achievements: Evaluate parses the base message into a goal time and compares it
 * with the time sandbox's rounded clock. GetTextTime builds an hour-and-minute value together with
 * its locale sentence.
 */
using System;
using TalreLin.School.Activities.Time_Sandbox;
using TalreLin.School.Core.Tools.NumberSound;
using UnityEngine;
using Zenject;
using VALROVIA.Glocalization;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementTimeBase : AchievementTextBase
    {
        [InjectAttribute] protected LocaleManager localeManager;

        protected TimeValue GetTextTime(int hour, int minute)
        {
            NumberTimeManager manager = new NumberTimeManager();
            // The date part is fixed because only hour and minute matter; DateTime throws unless
            // hour is 0–23 and minute is 0–59.
            DateTime dt = new DateTime(2000, 1, 1, hour, minute, 0);
            TimeSentence timeSentence = manager.GetTime(dt, localeManager.CurrentLocaleUI.CultureInfo,
                NumberTimeManager.Style.Default);

            return new TimeValue() { m_Hour = hour, m_Minute = minute, m_TimeText = timeSentence.Join(true) };
        }

        public override bool Evaluate()
        {
            var timeGoal = NumberTimeUtils.GetDateTime(NumberTimeUtils.ParseSignedDateTimes(base.GetTextMessage()));
            var timeSbx = FindObjectOfType<TimeSandboxManager>();
            var timeRounded = timeSbx.GetRoundedClock();
            bool equal = timeRounded.Hour == timeGoal.Hour;
            // On a 12-hour display hours are compared modulo 12, so a goal of 15:00 matches a
            // clock showing 3:00.
            if (timeSbx.DisplayIs12())
            {
                equal = timeRounded.Hour % 12 == timeGoal.Hour % 12;
            }
            // Minutes must match exactly in both display modes.
            equal &= timeRounded.Minute == timeGoal.Minute;

            return equal;
        }

        protected class TimeValue
        {
            public string m_TimeText;
            public int m_Hour;
            public int m_Minute;
        }
    }
}
