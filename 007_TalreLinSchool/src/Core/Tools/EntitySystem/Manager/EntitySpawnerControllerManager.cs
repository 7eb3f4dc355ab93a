using System.Collections.Generic;
using TalreLin.School.Core.Tools.EntitySystem.ViewController;

namespace TalreLin.School.Core.Tools.EntitySystem.Manager
{
    /// <summary>
    /// Holds the spawner controllers of the scene, so the activities and pipe buttons find the one of an entity type.
    /// </summary>
    public class EntitySpawnerControllerManager : IEntitySpawnerControllerManager
    {
        private readonly List<IEntitySpawnerController> controllers = new List<IEntitySpawnerController>();

        public void Register(IEntitySpawnerController controller)
        {
            controllers.Add(controller);
        }

        public void UnRegister(IEntitySpawnerController controller)
        {
            controllers.Remove(controller);
        }

        /// <summary>
        /// The last registered controller spawning T of that valuable type (any type when null).
        /// </summary>
        public IEntitySpawnerController<T> GetCurrentController<T>(EntityType.EntityType valuableType = null)
        {
            for (int i = controllers.Count - 1; i >= 0; i--)
            {
                if (controllers[i] is IEntitySpawnerController<T> controller
                    && (valuableType == null || controller.ValuableType == valuableType))
                    return controller;
            }
            return null;
        }
    }
}
