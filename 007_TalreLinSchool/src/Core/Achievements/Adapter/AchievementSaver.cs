/*
 * Keeps achievement state in step with an activity's sandbox progression record. Nothing happens
 * on container initialization; Initialize(progression) must be called with the record. That call
 * copies saved state into each registered achievement, drops saved entries whose achievements no
 * longer exist, and only then subscribes to manager events. After that, additions load their saved
 * state and accomplishments write the achievement's state back into the record. Removals reset the
 * achievement itself to unaccomplished and unseen.
 */
using System;
using System.Linq;
using UnityEngine;
using VALROVIA.Achievements;
using VALROVIA.Core;
using Zenject;
using TalreLin.School.Core.Progression;
using TalreLin.School.Core.Activities.Sandbox;
using System.Collections.Generic;

namespace TalreLin.School.Core.Achievements.Adapter
{
    public class AchievementSaver : IInitializable, IDisposable
    {
        [Inject]
        private IAchievementManager achievementManager;
        [Inject]
        private AchievementAdapterSettings settings;

        /// <summary>
        /// Assigned only by Initialize(progression), and every event handler reads it.
        /// </summary>
        private ActivitySandboxProgression state;

        public void Initialize()
        {
        }

        public void Dispose()
        {
            RemoveListeners();
        }

        private void InitializeListeners()
        {
            this.achievementManager.onAchievementAdded += this.OnAchievementAdded;
            this.achievementManager.onAchievementRemoved += this.OnAchievementRemoved;
            this.achievementManager.onAchievementAccomplished += this.OnAchievementAccomplished;
        }

        private void RemoveListeners()
        {
            this.achievementManager.onAchievementAdded -= this.OnAchievementAdded;
            this.achievementManager.onAchievementRemoved -= this.OnAchievementRemoved;
            this.achievementManager.onAchievementAccomplished -= this.OnAchievementAccomplished;
        }

        private void OnAchievementAccomplished(IAchievement a)
        {
            // Overwrites the stored entry with a fresh snapshot of the achievement's state.
            this.state.Achievements[a.Guid] = ((IStateable<AchievementData>)a).GetState();
        }

        /// <summary>
        /// Only the achievement object is reset; its entry in the progression record is left in
        /// place.
        /// </summary>
        private void OnAchievementRemoved(IAchievement a)
        {
            ((IStateable<AchievementData>)a).SetState(new AchievementData { guid = a.Guid, accomplished = false, seen = false });
        }

        private void OnAchievementAdded(IAchievement a)
        {
            Load(a);
        }

        public void Initialize(ActivitySandboxProgression progression)
        {
            this.state = progression;

            foreach (var achievement in this.achievementManager.Achievements)
            {
                this.Load(achievement);
            }

            // Runs after the load loop, so the default entries just created for new achievements
            // match existing guids and are kept.
            RemoveDeprecatedAchievements(progression);

            InitializeListeners();
        }

        private void RemoveDeprecatedAchievements(ActivitySandboxProgression progression)
        {
            var existingGuids = achievementManager.Achievements.Select(a => a.Guid).ToHashSet();

            // The ToList copy lets entries be removed from the dictionary without breaking the
            // enumeration.
            foreach(var data in progression.Achievements.Where(data => !existingGuids.Contains(data.Key)).ToList())
            {
                progression.Achievements.Remove(data.Key);
                UnityEngine.Debug.Log($"Removing deprecated achievement {data.Key} in {progression.name}");
            }
        }

        private void Load(IAchievement achievement)
        {
            // A saved entry is applied and the manager is refreshed. An unknown guid gets a
            // default entry that holds only its guid.
            if (this.state.Achievements.TryGetValue(achievement.Guid, out var state))
            {
                ((IStateable<AchievementData>)achievement).SetState(state);
                this.achievementManager.Refresh(achievement);
            }
            else
            {
                this.state.Achievements[achievement.Guid] = new AchievementData { guid = achievement.Guid };
            }
        }
    }
}
