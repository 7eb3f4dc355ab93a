/*
 * Reads a target clock time from the formula text, speaks it aloud and checks it against the time
 * sandbox clock. The second underscore-separated piece of m_Formula is split on ':', '.', 'h' or
 * 'H' into an hour and a minute. Play turns that time into a sentence in the current UI locale's
 * culture and passes it to the number-time speaker. Evaluate compares the same hour and minute
 * with the sandbox's rounded clock and also accepts a 12-hour match when the sandbox maps hours to
 * 12.
 */
using System;
using TalreLin.School.Core.Tools.NumberSound;
using UnityEngine;
using TalreLin.School.Activities.Time_Sandbox;
using VALROVIA.Achievements;
using Zenject;
using TalreLin.School.Core.Activities.Common;
using VALROVIA.Glocalization;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementAudioTime : AchievementTimeBase, IAchievementAudioPlayer
    {
        NumberTimeManager numberTimeManager = new NumberTimeManager();
        /// <summary>
        /// Static, so the sentence id from the most recent Say is shared by every instance of this
        /// component.
        /// </summary>
        static int numberTimeManagerLastSentenceId = -1;

        [Inject] private LocaleManager localeManager;

        public void Play()
        {
            var r = numberTimeManager.GetTime(GetDateTime(), localeManager.CurrentLocaleUI.CultureInfo, NumberTimeManager.Style.Default);
            numberTimeManagerLastSentenceId = numberTimeManager.Say(r);
        }

        DateTime GetDateTime()
        {
            // Example: a piece "9h05" splits into "9" and "05", giving 9 hours 5 minutes added to
            // DateTime's default value; fewer than two numbers throws on the index.
            var splt = m_Formula.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new char[] { ':','.','h', 'H' },StringSplitOptions.RemoveEmptyEntries);

            var c = new DateTime();
            c = c.AddHours(int.Parse(splt[0]));
            c = c.AddMinutes(int.Parse(splt[1]));
            return c;
        }

        public override bool Evaluate()
        {
            string[] splt = m_Formula.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new char[] { ':', '.', 'h', 'H' }, StringSplitOptions.RemoveEmptyEntries);

            // Expects a TimeSandboxManager in the loaded scene.
            var target = UnityEngine.Object.FindObjectOfType<TimeSandboxManager>();
            var realTime = target.GetRoundedClock();
            int t_h = int.Parse(splt[0]);
            int t_m = int.Parse(splt[1]);

            if (realTime.Minute == t_m)
            {
                if (realTime.Hour == t_h)
                {
                    return true;
                }
                else
                {
                    // Example: target 3:15 and clock 15:15 with 12-hour mapping on gives 15 % 12
                    // == 3 % 12, so this counts as a match.
                    if (target.GetforceMapTo12() && realTime.Hour % 12 == t_h % 12)
                        return true;
                }
            }
            return false;
        }
    }
}
