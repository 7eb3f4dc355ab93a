/*
 * Contract for the registry of active achievements, which are made from resource strings, with
 * calls that add, remove, test for and clear them and that evaluate, achieve and refresh one at a
 * time.
 */
using System.Collections.Generic;

namespace VALROVIA.Achievements
{
    /// <summary>
    /// Holds the active achievements and tells when one is added, removed, accomplished or
    /// refreshed.
    /// </summary>
    public interface IAchievementManager
    {
        IEnumerable<IAchievement> Achievements { get; }

        /// <summary>
        /// Each event hands its listeners the one achievement concerned, as
        /// AchievementEventHandler's single parameter.
        /// </summary>
        event AchievementEventHandler onAchievementAccomplished;
        event AchievementEventHandler onAchievementAdded;
        event AchievementEventHandler onAchievementRemoved;
        event AchievementEventHandler onAchievementRefreshed;

        IAchievement Load(string achievementResource);

        IAchievement LoadAndAdd(string achievementResource);

        void Achieve(IAchievement achievement);

        bool Evaluate(IAchievement achievement);

        void Refresh(IAchievement achievement);

        void Add(IAchievement achievement);

        void Remove(IAchievement achievement);

        bool Contains(IAchievement achievement);

        void Clear();
    }
}
