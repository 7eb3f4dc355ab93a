/*
 * Serializable group of inspector-assigned achievement assets: a default font, menu and viewer
 * blocker prefabs, accomplishment effects and the accomplishment audio clip name.
 */
using System;
using TalreLin.School.Core.Menus.SuccessfulFeedback;
using UnityEngine;

namespace TalreLin.School.Core.Achievements.Adapter
{
    [Serializable]
    public class AchievementAdapterSettings
    {
        public Font defaultFont;
        public RectTransform menuBlockerPrefab;
        public RectTransform viewerBlockerPrefab;
        public ParticleSystem accomplishedPrefab;
        public FeedbackPlayer allAccomplishedPrefab;
        public string accomplishedAudioClip;
    }
}
