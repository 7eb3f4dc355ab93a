/*
 * Typed spawner controller that registers and unregisters pipe buttons and spawns items at a
 * position, with amount defaulting to 1, returning a T.
 */
using TalreLin.School.Core.Tools.EntitySystem.EntityType;
using UnityEngine;

using TalreLin.School.Core.Tools.Pipes2D;

namespace TalreLin.School.Core.Tools.EntitySystem.ViewController
{
    public interface IEntitySpawnerController<T> : IEntitySpawnerController
    {
        void RegisterPipeButton(IPipeButton button);
        void UnRegisterPipeButton(IPipeButton button);
        T SpawnAtPos(Vector3 position, int amount = 1);
    }
}
