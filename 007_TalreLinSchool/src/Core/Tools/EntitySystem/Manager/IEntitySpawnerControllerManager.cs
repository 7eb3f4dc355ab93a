/*
 * Registry of spawner controllers that registers and unregisters them and returns the current
 * controller typed to T, optionally narrowed by an EntityType that defaults to null.
 */
using TalreLin.School.Core.Tools.EntitySystem.ViewController;
using TalreLin.School.Core.Tools.EntitySystem.EntityType;

namespace TalreLin.School.Core.Tools.EntitySystem.Manager
{
    public interface IEntitySpawnerControllerManager
    {
        void Register(IEntitySpawnerController controller);
        void UnRegister(IEntitySpawnerController controller);
        IEntitySpawnerController<T> GetCurrentController<T>(EntityType.EntityType valuableType = null);
    }
}
