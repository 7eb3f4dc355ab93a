using System;
using UnityEngine;
using VALROVIA.Core;
using VALROVIA.Entities;

namespace VALROVIA.Achievements
{
    /// <summary>
    /// A task made of components: evaluated against the live state, accomplished once, saved as
    /// AchievementData under its Guid.
    /// </summary>
    public interface IAchievement : IEntity, IStateable<AchievementData>, IDisposable
    {
        string Guid { get; }

        bool Accomplished { get; }

        bool Seen { get; }

        bool DontUnload { get; set; }

        string Description { get; set; }

        Sprite Icon { get; set; }

        Sprite Image { get; set; }

        AudioClip Audio { get; set; }

        AchievementThumbnailType ThumbnailType { get; set; }

        void Achieve();

        bool Evaluate();

        void Initialize();
    }
}
