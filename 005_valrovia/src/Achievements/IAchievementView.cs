using System;
using UnityEngine;

namespace VALROVIA.Achievements
{
    /// <summary>
    /// One task of the achievements menu, with its check, zoom and audio requests.
    /// </summary>
    public interface IAchievementView
    {
        bool Accomplished { get; set; }

        AchievementThumbnailType ThumbnailType { get; set; }

        string Label { get; set; }

        Sprite Image { get; set; }

        Action<IAchievementView> OnEvaluationRequest { get; set; }

        Action<IAchievementView> OnZoomRequest { get; set; }

        Action<IAchievementView> OnAudioThumbnailRequest { get; set; }
    }
}
