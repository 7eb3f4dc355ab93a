/*
 * Runs a sandbox activity that turns achievement progress into a star rating. Initialize applies
 * the first config and hides any quiz config navigation bar in the scene. Load hands the
 * progression to the achievement saver and subscribes to accomplishments, and OnExitGameApp
 * removes that subscription. Each accomplishment saves the progression, which also writes hub
 * stars. Star values are combined with Mathf.Max, so a new result replaces a higher one neither in
 * the hub status nor in the state.
 */
using TalreLin.School.Core.Achievements;
using System.Linq;
using UnityEngine;
using Zenject;
using VALROVIA.Achievements;
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Achievements.Adapter;
using TalreLin.School.Core.Activities.Quiz.Views;

namespace TalreLin.School.Core.Activities.Sandbox
{
	public abstract class ActivitySandboxController<C> : ActivityController<ActivitySandboxProgression, C>, IConfigurable<C>
		where C : ActivitySandboxConfig, new()
	{
		[Inject]
		protected IAchievementManager achievementManager;
		[Inject]
		protected AchievementSaver achievementSaver;
		[Inject(Optional = true)]
		[SerializeField]
		private ActivitySandboxSettings settings;

		protected override void Initialize()
		{
			base.Initialize();
			// Only the first config is applied, and an empty list leaves the controller
			// unconfigured.
			if (configs.Count > 0)
			{
				Configure(configs[0]);
			}
			ActivityQuizConfigNavigationView configNavBar = GameObject.FindObjectOfType<ActivityQuizConfigNavigationView>();
			if (null != configNavBar)
			{
				configNavBar.gameObject.SetActive(false);
			}
		}

		protected override void Load()
		{
			base.Load();
			achievementSaver.Initialize(progression);
			// The handler is removed again in OnExitGameApp before the base exit runs.
			achievementManager.onAchievementAccomplished += OnAchievementAccomplished;
		}

		private void OnAchievementAccomplished(IAchievement _a)
		{
			SaveProgression();
		}

		protected override void SaveProgression()
		{
			base.SaveProgression();
			SaveHubStatus();
		}

        protected override void OnExitGameApp()
        {
			achievementManager.onAchievementAccomplished -= OnAchievementAccomplished;
			base.OnExitGameApp();
        }

        private void SaveHubStatus()
		{
			// Hub stars are written only for a non-default config and only while the status
			// reports a trackable current activity.
			if (false == isDefaultConfig)
			{
				if (statusManager.Status.InActivity && statusManager.Status.CurrentActivity.IsTrackable())
				{
					int existingStars = statusManager.GetActivityStars(GetActivityName());
					// Keeping the larger value means 3 stored and 2 computed leaves 3.
					statusManager.SetActivityStars(GetActivityName(), Mathf.Max(existingStars, GetStarsFromAchievements()), false);
				}
			}
		}

		private int GetStarsFromAchievements()
		{
			int achievements = progression.Achievements.Count();
			int achievementsAccomplished = progression.Achievements.Count(a => a.Value.accomplished);
			// Stay time adds the accumulated seconds to the tracker's running seconds: with the
			// default limit of 2, 1.5 + 0.6 = 2.1 earns the no-achievement stars.
			bool noAchievementStar = (timeAccumulated + timeTracker.Elapsed.TotalSeconds) >= settings.threeStarZeroAchievementStayTime;
			float twoStarsProgressionThreshold = settings.twoStarsAchievementProgressionThreshold;
			float threeStarsProgressionThreshold = settings.threeStarsAchievementProgressionThreshold;
			return SandboxUtility.GetStarsFromAchievements(achievements, achievementsAccomplished, noAchievementStar, twoStarsProgressionThreshold, threeStarsProgressionThreshold);
		}

        public override ActivitySandboxProgression GetState()
		{
			base.GetState();
			progression.name = GetActivityName();
			// The stored stars only grow, matching the hub rule above.
			progression.stars = Mathf.Max(progression.stars, GetStarsFromAchievements());
			return progression;
		}

		protected override void InformReport(ref global::VALROVIA.Backend.UserBackend.ActivityReport activityReport, ActivitySandboxProgression state)
		{
			activityReport.achievements = state.ToReducedMap();
		}
	}
}
