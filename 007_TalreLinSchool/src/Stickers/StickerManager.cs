/*
 * Holds the set of known stickers, kept in step in a name-keyed map and an ordered list, and
 * raises events when stickers are added or removed. Initialize fills it from Settings in a fixed
 * order: direct stickers, sticker resource paths, bundles, then bundle resource paths. After that,
 * each sticker component that implements IStickerInitializer is given its sticker and all the
 * others. Loading a sticker or bundle tries every injected loader in order, falls back to
 * Resources.Load, and throws if nothing is found. GetRandomSticker filters by tag through scratch
 * collections that are reused and emptied on each call.
 */
namespace TalreLin.School.Stickers
{
    using System;
    using System.Linq;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.SceneManagement;
    using VALROVIA.Entities;
    using global::Zenject;

    public class StickerManager : IInitializable, IDisposable
    {
        public delegate void StickerEvent(Sticker sticker);

        public event StickerEvent onStickerAdded;
        public event StickerEvent onStickerRemoved;

        [Inject]
        public Settings Setting { get; set; }

        [Inject]
        private List<IStickerLoader> stickerLoaders = new List<IStickerLoader>();

        [Inject]
        private List<IStickerBundleLoader> stickerBundleLoaders = new List<IStickerBundleLoader>();

        [Inject]
        private List<IStickerController> stickerControllers = new List<IStickerController>();

        /// <summary>
        /// Names are the identity of a sticker here: two different assets with the same name cannot
        /// both be registered.
        /// </summary>
        private readonly Dictionary<string, Sticker> stickerMap = new Dictionary<string, Sticker>();

        private readonly List<Sticker> stickers = new List<Sticker>();

        /// <summary>
        /// The two fields below are scratch storage used only inside GetRandomSticker and cleared
        /// before it returns.
        /// </summary>
        private readonly Dictionary<string, Sticker> stickerComputationMap = new Dictionary<string, Sticker>();

        private readonly List<Sticker> stickerComputations = new List<Sticker>();

        public void Initialize()
        {
            foreach (var sticker in Setting.stickers)
            {
                AddSticker(sticker);
            }

            foreach (var stickerResource in Setting.stickerResources)
            {
                LoadAndAddSticker(stickerResource);
            }

            foreach (var stickerBundle in Setting.stickerBundles)
            {
                AddStickerBundle(stickerBundle);
            }

            foreach(var stickerBundleResource in Setting.stickerBundleResources)
            {
                LoadAndAddStickerBundle(stickerBundleResource);
            }

            // Initializers run only after every source has been added, so each one sees the full
            // set of stickers.
            foreach (var sticker in Stickers)
            {
                foreach (IEntityComponent entity in sticker.GetComponents())
                {
                    if (entity is IStickerInitializer stickerInitializer)
                    {
                        // The Where filter is evaluated lazily over the live list, so an
                        // initializer that enumerates it later sees stickers added or removed
                        // since.
                        stickerInitializer.Initialize(sticker, Stickers.Where(s => s != sticker));
                    }
                }
            }
        }

        public IEnumerable<Sticker> Stickers => stickers;

        public Sticker LoadSticker(string stickerResource)
        {
            Sticker sticker = null;

            foreach (var loader in stickerLoaders)
            {
                sticker = loader.LoadSticker(stickerResource);
                if (sticker)
                {
                    break;
                }
            }

            if (!sticker)
            {
                // This runs only when no injected loader produced a sticker, and also when the
                // loader list is empty.
                sticker = Resources.Load<Sticker>(stickerResource);
            }
            
            if (!sticker)
            {
                throw new ArgumentException("Invalid sticker resource " + stickerResource);
            }

            return sticker;
        }

        public Sticker LoadAndAddSticker(string stickerResource)
        {
            var sticker = LoadSticker(stickerResource);

            if (!sticker)
            {
                throw new ArgumentException("The given resource " + stickerResource + " could not be loaded");
            }

            AddSticker(sticker);

            return sticker;
        }


        /// <summary>
        /// Throws before changing any state, so a duplicate name raises no onStickerAdded event.
        /// </summary>
        public void AddSticker(Sticker sticker)
        {
            if (ContainsSticker(sticker))
            {
                throw new ArgumentException("The sticker " + sticker.name + " is already contained");
            }

            stickerMap[sticker.name] = sticker;
            stickers.Add(sticker);
            // The event fires after both collections are updated, so handlers already see the
            // sticker as contained.
            onStickerAdded?.Invoke(sticker);
        }

        private IEnumerable<Sticker> Single(Sticker sticker)
        {
            yield return sticker;
        }

        public void RemoveSticker(Sticker sticker)
        {
            if (!ContainsSticker(sticker))
            {
                throw new ArgumentException("The sticker " + sticker.name + " is not contained");
            }

            // Resources are unloaded before the sticker leaves the collections and before
            // onStickerRemoved fires.
            sticker.UnloadResources();

            stickerMap.Remove(sticker.name);
            stickers.Remove(sticker);
            onStickerRemoved?.Invoke(sticker);
        }

        public void RemoveSticker(string stickerName)
        {
            if (!ContainsSticker(stickerName))
            {
                throw new ArgumentException("The sticker " + stickerName + " is not contained");
            }

            var sticker = stickerMap[stickerName];

            sticker.UnloadResources();

            stickerMap.Remove(stickerName);
            stickers.Remove(sticker);
            onStickerRemoved?.Invoke(sticker);
        }

        /// <summary>
        /// Looks the sticker up by its name, so a different object with the same name counts as
        /// contained.
        /// </summary>
        public bool ContainsSticker(Sticker sticker)
        {
            return stickerMap.ContainsKey(sticker.name);
        }

        public bool ContainsSticker(string stickerName)
        {
            return stickerMap.ContainsKey(stickerName);
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing; StickerInstanceManager.SetState
        /// relies on this to skip unknown stickers.
        /// </summary>
        public Sticker GetSticker(string stickerName)
        {
            stickerMap.TryGetValue(stickerName, out Sticker sticker);
            return sticker;
        }

        public StickerBundle LoadStickerBundle(string stickerBundleResource)
        {
            StickerBundle stickerBundle = null;

            foreach (var loader in stickerBundleLoaders)
            {
                stickerBundle = loader.LoadStickerBundle(stickerBundleResource);
                if (stickerBundle)
                {
                    break;
                }
            }

            if (!stickerBundle)
            {
                stickerBundle = Resources.Load<StickerBundle>(stickerBundleResource);
            }

            if (!stickerBundle)
            {
                throw new ArgumentException("Invalid sticker bundle resource " + stickerBundleResource);
            }

            return stickerBundle;
        }

        public StickerBundle LoadAndAddStickerBundle(string stickerBundleResource)
        {
            var stickerBundle = LoadStickerBundle(stickerBundleResource);

            if (!stickerBundle)
            {
                throw new ArgumentException("The given resource " + stickerBundleResource + " could not be loaded");
            }

            AddStickerBundle(stickerBundle);

            return stickerBundle;
        }

        /// <summary>
        /// Stickers are added one by one, so a duplicate part-way through throws after the earlier
        /// stickers of the bundle have been added.
        /// </summary>
        public void AddStickerBundle(StickerBundle stickerBundle)
        {
            foreach (var sticker in stickerBundle)
            {
                AddSticker(sticker);
            }
        }

        public void RemoveStickerBundle(StickerBundle stickerBundle)
        {
            foreach (var sticker in stickerBundle)
            {
                RemoveSticker(sticker);
            }
        }

        /// <summary>
        /// Candidates must carry the tag, must not be excluded by name and must carry none of the
        /// exclusion tags. For example, with A{animal}, B{animal,sea} and C{sea}, tag "animal" and
        /// exclusion tag "sea", only A can be picked. Returns null when no sticker qualifies.
        /// </summary>
        public Sticker GetRandomSticker(string tag, IEnumerable<Sticker> exclusions = null, IEnumerable<string> exclusionTags = null)
        {
            // Compute the exclusion map
            if (exclusions != null)
            {
                foreach (var exclusion in exclusions)
                {
                    stickerComputationMap[exclusion.name] = exclusion;
                }
            }

            // A tag that is both required and excluded could never match, so it is rejected.
            if (exclusionTags != null && exclusionTags.Contains(tag))
            {
                throw new ArgumentException("The given tag " + tag + " is also given as an exclusion tag");
            }

            foreach (var sticker in stickers)
            {
                if (stickerComputationMap.ContainsKey(sticker.name) || !sticker.Tags.Contains(tag))
                {
                    continue;
                }

                bool include = true;

                if (exclusionTags != null)
                {
                    foreach (var exclusionTag in exclusionTags)
                    {
                        if (sticker.Tags.Contains(exclusionTag))
                        {
                            include = false;
                            break;
                        }
                    }
                }

                if (include)
                {
                    stickerComputations.Add(sticker);
                }
            }

            // UnityEngine.Random.Range with int arguments excludes the maximum, so the index lies
            // between 0 and Count - 1.
            var randomSticker = stickerComputations.Count > 0 ? stickerComputations[UnityEngine.Random.Range(0, stickerComputations.Count)] : null;

            // The scratch fields are shared between calls, so they are emptied here for the next
            // call.
            stickerComputationMap.Clear();
            stickerComputations.Clear();

            return randomSticker;
        }

        public void Dispose()
        {
            stickerControllers.ForEach(c => c.Dispose());
        }

        [Serializable]
        public class Settings
        {
            [SerializeField]
            public List<Sticker> stickers;

            [SerializeField]
            public List<StickerBundle> stickerBundles;

            [SerializeField]
            public List<string> stickerResources;

            [SerializeField]
            public List<string> stickerBundleResources;
        }
    }
}
