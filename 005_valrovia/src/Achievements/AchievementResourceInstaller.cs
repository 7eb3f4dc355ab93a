/*
 * Binds each given string so that it is injected only into types implementing IAchievementManager.
 */
using System.Collections.Generic;
using Zenject;

namespace VALROVIA.Achievements
{
    public class AchievementResourceInstaller : Installer<IEnumerable<string>, AchievementResourceInstaller>
    {
        [Inject]
        private IEnumerable<string> achievementResources = null;
        
        public override void InstallBindings()
        {
            foreach (var resource in achievementResources)
            {
                // Each string becomes its own binding. With several strings, the manager receives
                // them through a collection injection.
                Container.BindInstance(resource).WhenInjectedInto<IAchievementManager>();
            }
        }
    }
}
