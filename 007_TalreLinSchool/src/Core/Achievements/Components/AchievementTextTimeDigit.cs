/*
 * Shows the time goal digitally by replacing each 'h' with ':', so 8h30 reads 8:30.
 */
using TalreLin.School.Core.Tools.NumberSound;
using UnityEngine;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementTextTimeDigit : AchievementTimeBase
    {
        public override string GetTextMessage()
        {
            var text = base.GetTextMessage();
            return text.Replace('h',':');
        }
    }
}
