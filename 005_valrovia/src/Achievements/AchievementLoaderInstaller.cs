/*
 * Binds IAchievementLoader as a single instance. The target is the given loader types, or every
 * non-abstract class found by Zenject's convention scan when none are given.
 */
using System.Collections.Generic;
using System.Linq;
using Zenject;

namespace VALROVIA.Achievements
{
    public class AchievementLoaderInstaller : Installer<IEnumerable<System.Type>, AchievementLoaderInstaller>
    {
        [Inject]
        private IEnumerable<System.Type> loaderTypes = null;

        public override void InstallBindings()
        {
            if (loaderTypes.Any() == false)
            {
                // An empty sequence switches to the scan.
                Container.Bind<IAchievementLoader>().To(x => x.AllNonAbstractClasses()).AsSingle();
            }
            else
            {
                Container.Bind<IAchievementLoader>().To(loaderTypes).AsSingle();
            }
        }
    }
}
