using Ralvania.Profiles.Session;
using Ralvania.Profiles.Synchronization.State;
using Zenject;

namespace TalreLin.AccountServices.Installers
{
    /// <summary>
    /// Binds the factory of the state manager of a profile session: each call makes a new T for the session given.
    /// </summary>
    public class ProfileStateManagerScriptableInstaller<T> : ScriptableObjectInstaller where T : IProfileStateManager
    {
        public override void InstallBindings()
        {
            Container.Bind<IFactory<IProfileSession, IProfileStateManager>>().FromInstance(new Factory(Container));
        }

        private class Factory : IFactory<IProfileSession, IProfileStateManager>
        {
            private readonly DiContainer container;

            public Factory(DiContainer container)
            {
                this.container = container;
            }

            public IProfileStateManager Create(IProfileSession session) => container.Instantiate<T>(new object[] { session });
        }
    }
}
