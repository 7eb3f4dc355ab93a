/*
 * Registers the achievement adapter services as single instances in the Zenject container, then
 * installs the sandbox question bindings against two ancestor transforms of the injected
 * achievement menu view. The saver is also bound to its own type, so it can be injected directly
 * as well as through its interfaces.
 */
using TalreLin.School.Core.Settings;
using TalreLin.School.Hub.SessionGuidelines.Sandbox.Scripts;
using VALROVIA.Achievements;
using Zenject;

namespace TalreLin.School.Core.Achievements.Adapter
{
    public class AchievementAdapterInstaller : MonoInstaller
    {
        [Inject]
        private AchievementMenuView achievementMenu;

        public override void InstallBindings()
        {
            Container.BindInterfacesTo<AchievementAudioPlayer>().AsSingle();
            Container.BindInterfacesAndSelfTo<AchievementSaver>().AsSingle();
            Container.BindInterfacesTo<AchievementMenuViewLocalizer>().AsSingle();
            Container.BindInterfacesTo<AchievementViewLocalizer>().AsSingle();
            Container.BindInterfacesTo<AchievementAppAnalytics>().AsSingle();
            Container.BindInterfacesTo<AchievementFeedbackController>().AsSingle();

            Container.BindInterfacesTo<AchievementAppInitializer>().AsSingle();
            // With Zenject, a positive execution order makes this initializer run after
            // initializables left at the default order of zero.
            Container.BindInitializableExecutionOrder<AchievementAppInitializer>(100);

            // The menu view is injected into the installer itself, so it must be resolvable before
            // InstallBindings runs; its parent serves as the hub root and its grandparent as the
            // gym root.
            var hubRoot = achievementMenu.transform.parent;
            var gymRoot = hubRoot.parent;
            SandboxQuestionInstaller.Install(Container, hubRoot, gymRoot);
        }
    }
}
