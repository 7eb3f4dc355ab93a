using Zenject;

namespace TalreLin.Zenject.SceneContextHierarchy
{
    /// <summary>
    /// Binds the project's scene context loader; each scene it loads binds its own.
    /// </summary>
    public class SceneContextLoaderInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<SceneContextLoader>().AsSingle();
        }
    }
}
