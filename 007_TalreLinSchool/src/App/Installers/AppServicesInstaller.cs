using TalreLin.School.Diagnostics;
using Zenject;

namespace TalreLin.School.App.Installers
{
    /// <summary>
    /// The app-wide services that no installer of the game binds, installed on the ProjectContext beside the game's own
    /// project installers.
    /// </summary>
    public class AppServicesInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<SceneLoadingLogger>().AsSingle();
        }
    }
}
