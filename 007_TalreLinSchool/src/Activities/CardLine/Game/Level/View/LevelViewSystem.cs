/*
 * Turns a zero-based level index into a label's text through a format string, and plays the clip
 * only when the caller marks the change as a level-up.
 */
using System;
using TalreLin.School.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Activities.CardLine.Game.Level.View
{
    /// <summary>
    /// Shows the level game's current level (its number, from 1) and plays the level-up sound.
    /// </summary>
    public class LevelViewSystem : MonoBehaviour
    {
        [Serializable]
        public class Settings
        {
            public string levelFormat = "{0}";
            public AudioClip audioLevelUp;
        }

        [SerializeField]
        private Text levelText;
        [SerializeField]
        [InjectOptional]
        private Settings settings = new Settings();

        public void ShowLevel(int level, bool levelUp)
        {
            // The index is zero-based, so level 0 shows as 1; with the default format "{0}", level
            // 4 shows "5".
            levelText.text = string.Format(settings.levelFormat, level + 1);
            if (levelUp)
            {
                SoundMgr.PlaySoundOnCam(settings.audioLevelUp);
            }
        }
    }
}
