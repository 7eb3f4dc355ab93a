using TalreLin.School.Core.Tools.PlaceValueCube.Entity;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Tools.EntitySystem.Spawner
{
    /// <summary>
    /// A spawner of T: spawns pieces and moves them from the pipe into the spawn area.
    /// </summary>
    public abstract class EntitySpawnerBase<T> : EntitySpawnerBase, IEntitySpawner<T>
    {
        [SerializeField]
        protected float scaleDuration;

        [SerializeField]
        protected float scaleSmoothTime;

        [Inject]
        protected PlaceValueEntityManager.Settings cubeSettings;

        protected Bounds outerBounds;

        protected Bounds innerBounds;

        public abstract T Spawn(T prefab, int amount = 1, Vector3 position = new Vector3());

        public abstract T SpawnIntoBounds(T prefab, Vector3 from, Bounds intoBounds, int amount = 1);

        public abstract int GetSpawnableAmount(int amount);
    }
}
