/*
 * Reads a long-addition state aloud as "value1 PLUS/MINUS value2", using the Target state held by
 * the base component.
 */
using System.Collections.Generic;
using TalreLin.School.Activities.LongAddition_Sandbox.Scripts;
using TalreLin.School.Core.Utilities;
using VALROVIA.Achievements;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementLongAddition : AchievementComponent<LongAdditionState>, IAchievementAudioPlayer
    {
        /// <summary>
        /// Because this field is static, every instance shares it. While any instance's sentence is
        /// still playing, Play on another instance is skipped too.
        /// </summary>
        static int numberSoundLastSentenceId = -1;
        NbrSoundMgr numberSound = new NbrSoundMgr();
        public void Play()
        {
            if (NbrSoundMgr.IsStillPlayingSentence(numberSoundLastSentenceId))
                return;
            
            // For example, value1 45, isAddition false and value2 12 queue the words "45",
            // "MINUS", "12".
            numberSoundLastSentenceId = NbrSoundMgr.PlayNumberSentence(
                new List<string>
                {
                    Target.value1.ToString(),
                    Target.isAddition ? "PLUS" : "MINUS",
                    Target.value2.ToString()
                }, 
                NbrSoundMgr.Option.REPLACE);
        }
    }
}
