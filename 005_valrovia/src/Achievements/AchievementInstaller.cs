/*
 * Zenject installer that receives a sequence of achievements. It binds each achievement, and each
 * of its components, as its existing instance under every interface the object implements.
 */
using System.Collections.Generic;
using Zenject;

namespace VALROVIA.Achievements
{
    public class AchievementInstaller : Installer<IEnumerable<IAchievement>, AchievementInstaller>
    {
        [Inject]
        private IEnumerable<IAchievement> achievements = null;
        
        public override void InstallBindings()
        {
            foreach (var achievement in achievements)
            {
                Container.BindInterfacesTo(achievement.GetType()).FromInstance(achievement);
                // Components are bound individually, so consumers can inject evaluators or
                // providers directly.
                foreach (var component in achievement.GetComponents())
                {
                    Container.BindInterfacesTo(component.GetType()).FromInstance(component);
                    // Queues the component for injection, which fills [Inject] members such as the
                    // source of AchievementComponent<T>.
                    Container.QueueForInject(component);
                }
            }
        }
    }
}
