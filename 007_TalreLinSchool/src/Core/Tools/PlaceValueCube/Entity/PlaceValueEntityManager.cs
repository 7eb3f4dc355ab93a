/*
 * Presents pooled cubes as entities that are created and destroyed. Creating asks the pool manager
 * for inactive cubes and reports each one to the addition handlers found under this object.
 * Destroying returns the cube to the pool before the removal handlers are told. Reads walk the
 * pool's full arrays and filter out inactive cubes. The nested Settings maps each place to that
 * cube's look and hit parameters.
 */
namespace TalreLin.School.Core.Tools.PlaceValueCube.Entity
{
    using System;
    using System.Collections.Generic;

    using UnityEngine;
    using global::Zenject;

    using TalreLin.School.Core.Tools.EntitySystem;
    using System.Linq;

    public class PlaceValueEntityManager : MonoBehaviour
    {
        [Serializable]
        public class Settings : ISerializationCallbackReceiver
        {
            [Serializable]
            public class Cube
            {
                public int place;

                public Color color = Color.red;

                public float hitDistanceMultiplier;

                public Vector3 scale = Vector3.one;

                public Vector3 spacing = new Vector3(0.25f, 0.25f, 0.25f);

                public float hitDistance = 1;

                public Sprite icon;
            }

            [SerializeField]
            private List<Cube> settings;

            private Dictionary<int, Cube> settingMap = new Dictionary<int, Cube>();

            public bool ContainsSetting(int place)
            {
                return settingMap.ContainsKey(place);
            }

            /// <summary>
            /// Throws KeyNotFoundException for a place with no entry; use ContainsSetting to check
            /// first.
            /// </summary>
            public Cube GetSetting(int place)
            {
                return settingMap[place];
            }

            public IEnumerable<Cube> GetSettings()
            {
                return settingMap.Select(entry => entry.Value);
            }

            public void OnBeforeSerialize()
            {
            }

            /// <summary>
            /// Rebuilds the lookup each time Unity deserializes. When two list entries share a
            /// place, the later entry wins.
            /// </summary>
            public void OnAfterDeserialize()
            {
                settingMap.Clear();
                settings.ForEach(setting => settingMap[setting.place] = setting);
            }
        }

        [Inject]
        private PlaceValueEntityPoolManager.Settings poolSettings;

        [SerializeField]
        private PlaceValueEntityPoolManager poolManager;

        private IEntityRemovalHandler<PlaceValueCube>[] removalHandlers;

        private IEntityAdditionHandler<PlaceValueCube>[] additionHandlers;

        private void Awake()
        {
            // Collected once in Awake, including components on this object; handlers added later
            // are not notified.
            removalHandlers = GetComponentsInChildren<IEntityRemovalHandler<PlaceValueCube>>();
            additionHandlers = GetComponentsInChildren<IEntityAdditionHandler<PlaceValueCube>>();
        }

        public IEnumerable<PlaceValueCube> GetEntities()
        {
            foreach(var entity in poolManager.GetEntities())
            {
                if (entity.active)
                    yield return entity;
            }
        }

        /// <summary>
        /// Lazy: the pool lookup, and the KeyNotFoundException for an unknown place, happen on the
        /// first MoveNext and not at the call.
        /// </summary>
        public IEnumerable<PlaceValueCube> GetEntities(int place)
        {
            var pool = poolManager.GetEntities(place);
            for (int i = 0, count = pool.Length; i < count; i++)
            {
                var entity = pool[i];
                if (entity.active)
                    yield return entity;
            }
        }

        /// <summary>
        /// Returning from inside the loop ends the iteration after one entity. The result is null
        /// when the pool has no inactive cube left.
        /// </summary>
        public PlaceValueCube CreateEntity(int place)
        {
            foreach(var entity in CreateEntities(place, 1))
            {
                return entity;
            }

            return null;
        }

        /// <summary>
        /// Lazy iterator: nothing is activated or announced until the caller enumerates. Each cube
        /// is announced to the addition handlers before the caller receives it. Fewer than count
        /// cubes come back when the pool runs out.
        /// </summary>
        public IEnumerable<PlaceValueCube> CreateEntities(int place, int count)
        {
            foreach(var entity in poolManager.Instantiate(place, count))
            {
                foreach (var handler in additionHandlers)
                    handler.OnEntityAdded(entity);

                yield return entity;
            }
        }

        /// <summary>
        /// Removal handlers run after the cube is already inactive, recolored and moved to the
        /// origin.
        /// </summary>
        public void DestroyEntity(PlaceValueCube entity)
        {
            poolManager.Destroy(entity);

            foreach (var handler in removalHandlers)
                handler.OnEntityRemoved(entity);
        }

        /// <summary>
        /// Releasing a cube during the loop changes only its flag and not the pool arrays being
        /// iterated.
        /// </summary>
        public void DestroyAll()
        {
            foreach(var entity in GetEntities())
            {
                poolManager.Destroy(entity);

                foreach (var handler in removalHandlers)
                    handler.OnEntityRemoved(entity);
            }
        }
    }
}
