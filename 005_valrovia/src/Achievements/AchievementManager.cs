/*
 * Keeps the registry of active achievements, loads achievements from resource strings through
 * prioritized loaders, and wires each added achievement into injection and disposal. Initialize
 * sorts the loaders and then loads every injected resource string. Add injects, initializes and
 * registers disposal only after Initialize has run, so achievements added earlier skip that setup.
 * Remove and Clear undo the registration, raise onAchievementRemoved, dispose the achievement, and
 * unload its asset unless a loader produced it or it is marked DontUnload. Events let views react
 * to additions, removals, accomplishments and refreshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VALROVIA.Entities;
using Zenject;

namespace VALROVIA.Achievements
{

    public class AchievementManager : IAchievementManager, IDisposable, IInitializable
    {

        [Inject]
        private DiContainer container;
        [Inject]
        private DisposableManager disposables;
        [Inject]
        private List<string> achievementResources = new List<string>();
        [Inject]
        private List<IAchievement> achievements = new List<IAchievement>();
        [Inject(Optional = true)]
        private List<IAchievementLoader> loaders;

        /// <summary>
        /// Set at the very start of Initialize, so resources loaded there already get injection,
        /// initialization and disposal registration inside Add.
        /// </summary>
        private bool intialized;

        /// <summary>
        /// Holds achievements produced by a loader. Remove and Clear use membership here to skip
        /// Resources.UnloadAsset for these objects and just forget them instead.
        /// </summary>
        private HashSet<UnityEngine.Object> dynamicAchievements = new HashSet<UnityEngine.Object>();

        public IEnumerable<IAchievement> Achievements
        {
            get
            {
                return achievements;
            }
        }

        public event AchievementEventHandler onAchievementAccomplished;
        public event AchievementEventHandler onAchievementAdded;
        public event AchievementEventHandler onAchievementRemoved;
        public event AchievementEventHandler onAchievementRefreshed;

        public void Initialize()
        {
            intialized = true;
            loaders = loaders ?? new List<IAchievementLoader>();
            // The sort is stable and descending. A loader with priority 5 is tried before one with
            // 0, and loaders without IPrioritizable count as 0.
            if (loaders.Any())
                loaders = loaders.OrderByDescending(l => l.GetPriority()).ToList();

            foreach (var resource in achievementResources)
            {
                LoadAndAdd(resource);
            }

        }

        public IAchievement Load(string achievementResource)
        {
            IAchievement a = null;
            // Only a live UnityEngine.Object result ends the search and is recorded as dynamic.
            // Otherwise the loop goes on, and a keeps whatever the last supporting loader
            // returned, so a non-Unity achievement or a null can be the final result.
            foreach (var loader in loaders.Where(loader => loader.Supports(achievementResource)))
            {
                try
                {
                    a = loader.Load(achievementResource);
                    if (a != null && a as UnityEngine.Object) // allow loaders to have side effects that return null
                    {
                        dynamicAchievements.Add(a as UnityEngine.Object);
                        break;
                    }
                }
                catch (AchievementLoaderException)
                {
                    throw;
                }
                catch(Exception e)
                {
                    throw new AchievementLoaderException(achievementResource, e);
                }
            }
            // Reached when no loader supports the resource, or when the last supporting loader
            // returned null.
            if (a == null)
            {
                throw new AchievementLoaderException(achievementResource, "No compatible loader");
            }
            return a;
        }

        public IAchievement LoadAndAdd(string achievementResource)
        {
            var a = Load(achievementResource);
            Add(a);
            return a;
        }
        
        /// <summary>
        /// Marks the achievement and then notifies listeners. Unlike Evaluate, this does not check
        /// that the achievement was added.
        /// </summary>
        public void Achieve(IAchievement achievement)
        {
            achievement.Achieve();

            if (onAchievementAccomplished != null)
                onAchievementAccomplished(achievement);
        }

        public bool Evaluate(IAchievement achievement)
        {
            if (!Contains(achievement))
                throw new ArgumentException("The achievement " + achievement.Guid + " has not been added");
            return achievement.Evaluate();
        }

        public void Refresh(IAchievement achievement)
        {
            if (onAchievementRefreshed != null)
                onAchievementRefreshed(achievement);
        }

        public void Add(IAchievement achievement)
        {

            if (achievement == null)
                throw new ArgumentException("Achievement is null");

            if (Contains(achievement))
                throw new ArgumentException("Achievement " + achievement.Guid + " already contained");

            // The achievement is listed before its setup runs, so an exception from injection or
            // Initialize leaves it contained without raising the added event.
            achievements.Add(achievement);

            if (intialized)
            {
                // Inject into the achievement itself
                container.Inject(achievement);
                
                achievement.Initialize();

                // Make sure the achievement is disposed
                disposables.Add(achievement);

                // Iterate components
                foreach (var component in achievement.GetComponents())
                {
                    // Inject into the component
                    container.Inject(component);

                    // Initialize
                    var initializable = component as IInitializable;
                    if (initializable != null)
                        initializable.Initialize();

                    // Make sure the component is disposed
                    var disposable = component as IDisposable;
                    if (disposable != null)
                        disposables.Add(disposable);
                }

            }

            if (onAchievementAdded != null)
                onAchievementAdded.Invoke(achievement);
        }

        public void Remove(IAchievement achievement)
        {
            if (!Contains(achievement))
                throw new ArgumentException("Achievement " + achievement.Guid + " is not contained");

            achievements.Remove(achievement);

            // Taking these objects off the disposable manager first keeps it from disposing them
            // again later, since they are disposed explicitly below.
            disposables.Remove(achievement);
            foreach (var disposable in achievement.GetComponents<IDisposable>())
                disposables.Remove(disposable);

            // Listeners run before disposal, so handlers such as view removal can still read the
            // Guid.
            if (onAchievementRemoved != null)
                onAchievementRemoved.Invoke(achievement);

            achievement.Dispose();
            foreach (var disposable in achievement.GetComponents<IDisposable>())
                disposable.Dispose();

            // Static assets are unloaded unless DontUnload is set. Loader-created objects are only
            // dropped from dynamicAchievements.
            var o = achievement as UnityEngine.Object;
            if (o)
                if (!dynamicAchievements.Contains(o))
                {
                    if (!achievement.DontUnload)
                        Resources.UnloadAsset(achievement as Achievement);
                }
                else
                    dynamicAchievements.Remove(o);
        }

        public bool Contains(IAchievement achievement)
        {
            return achievements.Contains(achievement);
        }

        public void Clear()
        {
            Clear(false);
        }

        private void Clear(bool dispose)
        {
            // Copying into a pooled list lets the achievements list be emptied before any callback
            // runs, so handlers see an empty registry and cannot alter the collection being looped
            // over.
            using (var block = DisposeBlock.Spawn())
            {
                var achs = block.SpawnList<IAchievement>(achievements);
                achievements.Clear();
                foreach (var a in achs)
                {
                    // disposing via the object manager will do this
                    if (!dispose)
                        disposables.Remove(a);

                    if (onAchievementRemoved != null)
                        onAchievementRemoved(a);

                    if (!dispose)
                        a.Dispose();

                    var o = a as UnityEngine.Object;
                    if (o)
                        if (!dynamicAchievements.Contains(o))
                        {
                            if (!a.DontUnload)
                                Resources.UnloadAsset(a as Achievement);
                        }
                        else
                            dynamicAchievements.Remove(o);
                }
            }
        }

        /// <summary>
        /// Runs when the container is disposed. Clear(true) leaves disposal to the
        /// DisposableManager and only raises removal events and unloads assets.
        /// </summary>
        public void Dispose()
        {
            Clear(true);
        }
    }

    public static class AchievementLoaderExtensions
    {

        /// <summary>
        /// Loaders that don't implement IPrioritizable get priority 0, so they sort after any
        /// loader with a positive priority.
        /// </summary>
        public static int GetPriority(this IAchievementLoader loader)
        {
            var p = loader as IPrioritizable;
            if (p == null)
                return 0;
            else
                return (p as IPrioritizable).Priority;
        }

    }

}
