/*
 * Logs a "Complete Achievement" analytics event each time the achievement manager reports an
 * accomplished achievement. Initialize subscribes the handler and Dispose removes the same
 * handler, so each should run once to avoid double logging or a lingering subscription.
 */
using System;
using System.Collections.Generic;
using TalreLin.Analytics;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;
using VALROVIA.Achievements;
using Zenject;

namespace TalreLin.School.Core.Achievements.Adapter
{
    public class AchievementAppAnalytics : IInitializable, IDisposable
    {
        [Inject] private IAchievementManager achievementManager;
        [Inject] private StatusManager statusManager;
        [Inject] private IAnalytics analytics;

        public void Initialize()
        {
            achievementManager.onAchievementAccomplished += OnAchievementAccomplished;
        }

        public void Dispose()
        {
            achievementManager.onAchievementAccomplished -= OnAchievementAccomplished;
        }

        private void OnAchievementAccomplished(IAchievement achievement)
        {
            // The activity and session values are read from the status manager at the moment of
            // accomplishment, so CurrentActivity and LaunchedSession must already be set; the
            // achievement supplies its description and identifier.
            analytics.LogEvent("Complete Achievement", new Dictionary<string, object>
            {
                {"activity_name", statusManager.Status.CurrentActivity.Name},
                {"activity_complete_name", statusManager.Status.CurrentActivity.FullyQualifiedConfigurationName()},
                {"session_name", statusManager.Status.LaunchedSession.GetHumanIndexPath()},
                {"achievement_description", achievement.Description},
                {"achievement_id", achievement.Guid}
            });
        }
    }
}
