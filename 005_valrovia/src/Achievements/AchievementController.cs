/*
 * Registers a set of achievements with the injected manager and removes them again later. Install
 * first adds the serialized achievement assets directly, then loads each resource string through
 * the manager, and records every resulting achievement in loadedAchievements. Uninstall removes
 * exactly that recorded set and then clears it. Start and OnDestroy trigger these steps only when
 * their inspector flags are set.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Zenject;

namespace VALROVIA.Achievements
{

    public class AchievementController : MonoBehaviour
    {

        [Inject]
        private IAchievementManager manager;

        [SerializeField]
        protected Achievement[] achievements;
        [SerializeField]
        protected string[] achievementResources;

        [SerializeField]
        private bool installOnStart;
        [SerializeField]
        private bool uninstallOnDestroy;

        /// <summary>
        /// Holds both the directly added achievements and the resource-loaded ones, so Uninstall
        /// removes only what this component put into the manager.
        /// </summary>
        private List<IAchievement> loadedAchievements = new List<IAchievement>();

        protected virtual void Start()
        {
            if (installOnStart)
                Install();
        }

        protected virtual void OnDestroy()
        {
            if (uninstallOnDestroy)
                Uninstall();
        }

        public virtual IEnumerable<IAchievement> GetAchievements()
        {
            return achievements;
        }

        public virtual IEnumerable<string> GetAchievementResources()
        {
            return achievementResources;
        }

        public virtual void Install()
        {
            InstallAchievements();
            InstallAchievementResources();
        }

        public virtual void Uninstall()
        {
            foreach (var achievement in loadedAchievements)
            {
                manager.Remove(achievement);
            }
            loadedAchievements.Clear();
        }

        protected void InstallAchievementResources()
        {
            foreach (var res in GetAchievementResources())
            {
                // If a load throws, the achievements installed before the failure stay both in the
                // manager and in this list.
                loadedAchievements.Add(manager.LoadAndAdd(res));
            }
        }

        protected void InstallAchievements()
        {
            foreach (var achievement in GetAchievements())
            {
                manager.Add(achievement);
                loadedAchievements.Add(achievement);
            }
        }

    }

}
