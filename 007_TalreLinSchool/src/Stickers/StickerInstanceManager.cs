/*
 * Keeps a per-sticker list of sticker instances and persists them as one state object in the
 * profile storage under a string key. Initialize loads that state. SetState rebuilds the map and
 * resolves each saved instance's sticker by name through StickerManager, skipping names that
 * manager does not know. GetState flattens every list back into one sequence for SaveState. A
 * sticker's key is dropped once its last instance is removed, so Stickers and GetStickerCount only
 * see stickers that still have at least one instance.
 */
namespace TalreLin.School.Stickers
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using UnityEngine;
    using global::Zenject;
    using VALROVIA.Persistence;
    using VALROVIA.Core;
    using TalreLin.AccountServices.Utilities;

    using StickerMap = System.Collections.Generic.Dictionary<Sticker, System.Collections.Generic.List<StickerInstance>>;

    public class StickerInstanceManager : IInitializable, IStateable<StickerInstanceManagerState>
    {
        public const string StorageKey = "Stickers/Instances";

        public IEnumerable<Sticker> Stickers { get { return stickerInstanceMap.Keys; } }

        public IEnumerable<StickerInstance> StickerInstances { get { return stickerInstanceMap.Values.SelectMany(instances => instances); } }

        [Inject]
        private StickerManager stickerManager;
        [Inject(Id = "Profile")]
        private IFullDataStorage dataStorage;

        /// <summary>
        /// Each key's list holds instances in the order they were created or loaded; lists are
        /// created lazily by the add paths.
        /// </summary>
        private StickerMap stickerInstanceMap = new StickerMap();

        public void Initialize()
        {
            LoadState(StorageKey);
        }

        public StickerInstance CreateStickerInstance(Sticker sticker)
        {
            if (!stickerInstanceMap.TryGetValue(sticker, out var instances))
            {
                instances = new List<StickerInstance>();
                stickerInstanceMap[sticker] = instances;
            }
            // The second argument is the list size before this instance is appended, so a sticker
            // that already has two instances gives the new one 2.
            StickerInstance stickerInstance = new StickerInstance(sticker, instances.Count);

            // Components come from every provider component on the sticker, added before the
            // instance becomes visible in the map.
            foreach (var componentProvider in sticker.GetComponents<IStickerInstanceComponentProvider>())
            {
                foreach(var component in componentProvider.GetStickerInstanceComponents())
                {
                    stickerInstance.AddComponent(component);
                }
            }

            instances.Add(stickerInstance);

            // Last() is the instance appended just above, so the caller gets the same object that
            // is stored.
            return instances.Last();
        }

        /// <summary>
        /// Used by SetState for instances that already exist, so unlike CreateStickerInstance it
        /// adds no components and computes no index.
        /// </summary>
        private StickerInstance AddStickerInstance(StickerInstance stickerInstance)
        {
            var sticker = stickerInstance.Sticker;
            if (!stickerInstanceMap.TryGetValue(sticker, out var instances))
            {
                instances = new List<StickerInstance>();
                stickerInstanceMap[sticker] = instances;
            }
            instances.Add(stickerInstance);

            return stickerInstance;
        }

        public void RemoveStickerInstances(Sticker sticker)
        {
            // Throws only when the sticker has no entry, while RemoveStickerInstance ignores an
            // instance whose sticker is unknown.
            if (!stickerInstanceMap.ContainsKey(sticker))
            {
                throw new ArgumentException("Sticker " + sticker.name + " does not have any instance");
            }

            stickerInstanceMap.Remove(sticker);

            // Only this whole-sticker removal and ClearState unload the sticker's resources;
            // removing single instances does not.
            sticker.UnloadResources();
        }

        public void RemoveStickerInstances(IEnumerable<StickerInstance> instances)
        {
            foreach (var instance in instances)
            {
                RemoveStickerInstance(instance);
            }
        }

        public bool RemoveStickerInstance(StickerInstance stickerInstance)
        {
            var sticker = stickerInstance.Sticker;

            if (stickerInstanceMap.TryGetValue(stickerInstance.Sticker, out var instances))
            {
                instances.Remove(stickerInstance);

                // Dropping the empty list keeps the rule that every key has at least one instance.
                if (instances.Count == 0)
                {
                    stickerInstanceMap.Remove(sticker);
                }
            }
            return false;
        }

        public void ClearState()
        {
            foreach(var pair in stickerInstanceMap)
            {
                pair.Key.UnloadResources();
            }

            stickerInstanceMap.Clear();
        }

        /// <summary>
        /// Counts stickers with instances, not instances; GetStickerInstanceCount gives the total.
        /// </summary>
        public int GetStickerCount()
        {
            return stickerInstanceMap.Count();
        }

        public int GetStickerInstanceCount(Sticker sticker)
        {
            if (!stickerInstanceMap.ContainsKey(sticker))
            {
                return 0;
            }

            return stickerInstanceMap[sticker].Count;
        }

        public int GetStickerInstanceCount()
        {
            // Sums list sizes, so two stickers with 3 and 1 instances give 4, and an empty map
            // gives 0.
            return stickerInstanceMap.Select(instancesOfSticker => instancesOfSticker.Value.Count).Sum();
        }

        public void SetState(StickerInstanceManagerState state)
        {
            stickerInstanceMap = stickerInstanceMap ?? new StickerMap();
            stickerInstanceMap.Clear();

            foreach (var instance in state.Instances)
            {
                var sticker = instance.Sticker;

                // Unity's bool conversion treats a missing or destroyed sticker as false, so an
                // instance loaded with only its name is looked up again.
                if (!sticker)
                {
                    sticker = stickerManager.GetSticker(instance.StickerName);
                    instance.Sticker = sticker;
                }

                if (sticker)
                {
                    AddStickerInstance(instance);
                }
                else
                {
                    Debug.LogWarning("The given sticker " + instance.StickerName + " is unknown, skipping");
                }
            }
        }

        public StickerInstanceManagerState GetState()
        {
            return new StickerInstanceManagerState(stickerInstanceMap.SelectMany(pair => pair.Value));
        }

        public void SaveState(string storagePath = StorageKey)
        {
            // Nothing in this class calls SaveState, so changes are written only when a caller
            // asks for it.
            dataStorage.Set(storagePath, GetState());
        }

        public void LoadState(string storagePath = StorageKey)
        {
            // When the key is absent the map is left as it is, which is empty on the first
            // Initialize.
            if (dataStorage.HasKey(storagePath))
            {
                SetState(dataStorage.GetSafe<StickerInstanceManagerState>(storagePath));
            }
        }
    }
}
