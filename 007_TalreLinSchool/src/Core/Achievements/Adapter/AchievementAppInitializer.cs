/*
 * Loads the achievements listed by the current activity into the achievement manager when the
 * container initializes. It then keeps the achievement menu visible only while at least one
 * achievement is registered. Initialize takes resource names from GetAchievementResources, hides
 * the menu if nothing loaded, and subscribes the refresh handler to add and remove events. Dispose
 * detaches those handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VALROVIA.Achievements;
using Zenject;
using TalreLin.School.Core.Progression;
using TalreLin.School.Products;

namespace TalreLin.School.Core.Achievements.Adapter
{
    public class AchievementAppInitializer : IInitializable, IDisposable
    {
        [Inject]
        private IAchievementManager achievementManager;
        [Inject]
        private AchievementMenuViewManager achievementViewManager;
        [Inject]
        private StatusManager statusManager;
        [Inject]
        private IProductInfo productInfo;

        public void Initialize()
        {
            foreach (var resource in GetAchievementResources())
            {
                // A loader failure is logged and skipped, so one bad resource does not stop the
                // remaining ones from loading.
                try
                {
                    this.achievementManager.LoadAndAdd(resource);
                }
                catch (AchievementLoaderException ex)
                {
                    Debug.LogException(ex);
                }
            }

            if (!this.achievementManager.Achievements.Any())
            {
                this.achievementViewManager.AchievementMenuView.gameObject.SetActive(false);
            }

            // These handlers are hooked after the initial load, so any later addition or removal
            // re-evaluates the menu's visibility.
            this.achievementManager.onAchievementAdded += this.RefreshAchievementPanel;
            this.achievementManager.onAchievementRemoved += this.RefreshAchievementPanel;
        }

        private void RefreshAchievementPanel(IAchievement _achievement)
        {
            achievementViewManager?.AchievementMenuView?.gameObject?.SetActive(this.achievementManager.Achievements.Any());
        }

        public void Dispose()
        {
            this.achievementManager.onAchievementAdded -= this.RefreshAchievementPanel;
            this.achievementManager.onAchievementRemoved -= this.RefreshAchievementPanel;
        }

        /// <summary>
        /// Yields nothing when there is no status or no activity is running.
        /// </summary>
        public IEnumerable<string> GetAchievementResources()
        {
            if (statusManager?.Status != null && statusManager.Status.InActivity)
            {
                return statusManager.Status.CurrentActivity.Achievements;
            }

            return Enumerable.Empty<string>();
        }
    }
}
