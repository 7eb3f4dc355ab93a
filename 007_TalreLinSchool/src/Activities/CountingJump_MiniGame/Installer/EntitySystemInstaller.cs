/*
 * Binds the entity manager and the entity system manager as single shared instances, reachable by
 * their concrete types and every interface they implement.
 */
using TalreLin.Entities;
using Zenject;

namespace TalreLin.School.Activities.CountingJump_MiniGame.Installer
{
    public class EntitySystemInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<EntityManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<EntitySystemManager>().AsSingle();
        }
    }
}
