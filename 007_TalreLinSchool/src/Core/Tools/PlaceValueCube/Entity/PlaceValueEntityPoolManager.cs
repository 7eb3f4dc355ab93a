/*
 * Preallocates a fixed array of cube clones for each place and hands them out by toggling each
 * cube's active flag and GameObject. Awake gathers the pool handlers under this object. It then
 * builds a pool for each configured place, using that place's color and scale from the cube
 * settings, and notifies the handlers of each finished array. Allocation takes the first inactive
 * cube in the array. Release deactivates the cube and restores its original color and its position
 * at the origin.
 */
namespace TalreLin.School.Core.Tools.PlaceValueCube.Entity
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using UnityEngine;
    using global::Zenject;

    public class PlaceValueEntityPoolManager : MonoBehaviour
    {
        [Serializable]
        public class Settings
        {
            [Serializable]
            public class Pool
            {
                public int place;

                public int poolSize;

                public PlaceValueCube prefab;
            }

            [SerializeField]
            private PlaceValueCube prefab;

            public IEnumerable<Pool> Pools => pools;
            public PlaceValueCube Prefab => prefab;

            [SerializeField]
            private List<Pool> pools;

            private Dictionary<int, Pool> poolMap = new Dictionary<int, Pool>();

            public Pool GetPoolSetting(int place)
            {
                return poolMap[place];
            }

            public void OnBeforeSerialize()
            {

            }

            public void OnAfterDeserialize()
            {
                poolMap.Clear();
                pools.ForEach(pool => poolMap[pool.place] = pool);
            }
        }

        [SerializeField]
        [Inject(Optional = true)]
        private PlaceValueEntityPoolManager.Settings settings;

        [SerializeField]
        [Inject(Optional = true)]
        private PlaceValueEntityManager.Settings cubeSettings;

        [SerializeField]
        private bool nameEntities;

        private List<IPlaceValueEntityPoolHandler> handlers;

        private Dictionary<int, PlaceValueCube[]> poolMap = new Dictionary<int, PlaceValueCube[]>();

        public bool initialized;

        private void Awake()
        {
            // Handlers must exist before the pools are built, because CreatePool notifies them; in
            // the reverse order the handler list would still be null.
            InitializeHandlers();
            InitializePools();

            initialized = true;
        }

        private void InitializeHandlers()
        {
            handlers = handlers ?? new List<IPlaceValueEntityPoolHandler>();
            handlers.AddRange(GetComponentsInChildren<IPlaceValueEntityPoolHandler>());
        }

        private void InitializePools()
        {
            foreach (var pool in settings.Pools)
            {
                var place = pool.place;
                var size = pool.poolSize;
                // Throws KeyNotFoundException if a pool's place has no cube setting.
                var cubeSettings = this.cubeSettings.GetSetting(place);

                CreatePool(pool.prefab, place, size, cubeSettings.color, cubeSettings.scale);
            }
        }

        /// <summary>
        /// Returns the pool's own array, not a copy, and it includes inactive cubes.
        /// </summary>
        public PlaceValueCube[] GetEntities(int place)
        {
            return poolMap[place];
        }

        public IEnumerable<PlaceValueCube> GetEntities()
        {
            foreach (var batch in poolMap)
                foreach (var cube in batch.Value)
                    yield return cube;
        }

        public int GetEntityCount(int place)
        {
            return poolMap[place].Where(entity => entity.active).Count();
        }

        /// <summary>
        /// Deactivating the prefab first makes each clone start inactive, so its Awake has not run
        /// and SetProperties defers to the clone's Start, which runs on first allocation. A second
        /// call for the same place replaces the earlier array in poolMap. With nameEntities set,
        /// clone 3 of place 2 is named Cube_2_3.
        /// </summary>
        public void CreatePool(PlaceValueCube prefab, int place, int size, Color color, Vector3 scale)
        {
            prefab.gameObject.SetActive(false);
            prefab.SetProperties(place, color, scale);

            var pool = poolMap[place] = new PlaceValueCube[size];

            for (int i = 0; i < size; i++)
            {
                var cube = Instantiate(prefab, this.transform);

                cube.SetProperties(place, color, scale);
                cube.gameObjectCache = cube.gameObject;

                pool[i] = cube;

                if (nameEntities)
                    cube.name = $"Cube_{place}_{i}";
            }

            foreach (var handler in handlers)
                handler.OnPlaceValueEntityPoolCreated(pool);
        }

        /// <summary>
        /// A call with only a place binds to this overload. It returns the first inactive cube, or
        /// null when all cubes are active.
        /// </summary>
        public PlaceValueCube Instantiate(int place)
        {
            var pool = poolMap[place];
            for (int i = 0, count = pool.Length; i < count; i++)
            {
                var entity = pool[i];
                if (!entity.active)
                {
                    entity.active = true;
                    entity.gameObjectCache.SetActive(true);

                    return entity;
                }
            }

            return null;
        }

        /// <summary>
        /// Yields up to count cubes, fewer once the pool is exhausted. The scan index i persists
        /// across passes of the outer loop: after a yield it stays on the now-active cube, which
        /// the next pass skips. Example: with a pool of size 3, cube 1 already active and count 3,
        /// the iterator yields cubes 0 and 2, and the third pass reaches the end without finding
        /// one.
        /// </summary>
        public IEnumerable<PlaceValueCube> Instantiate(int place, int count = 1)
        {
            var pool = poolMap[place];
            for(int instanced = 0, i = 0; instanced < count; instanced++)
            {
                var length = pool.Length;
                while (i < length)
                {
                    var entity = pool[i];
                    if(!entity.active)
                    {
                        entity.active = true;
                        entity.gameObjectCache.SetActive(true);

                        yield return entity;

                        break;
                    }

                    i++;
                }
            }
        }

        /// <summary>
        /// Returns the cube to the pool so a later allocation can pick it again. Resetting to
        /// OriginalColor undoes any SetColor change, and the position goes to the world origin.
        /// </summary>
        public void Destroy(PlaceValueCube entity)
        {
            entity.gameObjectCache.SetActive(false);
            entity.active = false;
            entity.SetColor(entity.OriginalColor);
            entity.transform.position = Vector3.zero;
        }
    }
}
