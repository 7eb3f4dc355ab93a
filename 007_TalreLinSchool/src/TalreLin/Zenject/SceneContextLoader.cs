/*
 * Keeps a tree of scene loaders that mirrors which scenes were loaded from which. The root loader
 * is created by injection with the project's container. Each scene it loads gets a new child node,
 * which receives that scene's container through the binding callback and is bound there as the
 * scene's loader. Loading in Single mode first unloads the chosen host's subtree, deepest scenes
 * first. Unity itself replaces every open scene only when the host is the root, so ancestor scenes
 * stay open.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine.SceneManagement;
using Zenject;

namespace TalreLin.Zenject.SceneContextHierarchy
{
    /// <summary>
    /// The loader of one level of the scene context hierarchy. The project's is bound by
    /// <see cref="SceneContextLoaderInstaller"/>; each scene it loads gets its own, bound in that scene's context, so a
    /// scene's children are loaded, replaced and unloaded below it while the levels above stay.
    /// </summary>
    public class SceneContextLoader : ISceneContextLoader
    {
        /// <summary>
        /// Null only for the root; Root walks these links upward.
        /// </summary>
        private readonly SceneContextLoader parent;
        /// <summary>
        /// Direct children only; each child owns its own subtree.
        /// </summary>
        private readonly List<SceneContextLoader> children = new List<SceneContextLoader>();
        private readonly string sceneName;
        /// <summary>
        /// Set by injection for the root, and by the binding callback for a child once its scene's
        /// container exists.
        /// </summary>
        private DiContainer container;

        public SceneContextRegistry Registry { get; }

        [Inject]
        public SceneContextLoader(DiContainer container, SceneContextRegistry registry) : this(null, null, registry)
        {
            this.container = container;
        }

        private SceneContextLoader(SceneContextLoader parent, string sceneName, SceneContextRegistry registry)
        {
            this.parent = parent;
            this.sceneName = sceneName;
            Registry = registry;
        }

        private SceneContextLoader Root => parent == null ? this : parent.Root;

        public async UniTask<ISceneContextLoader> LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single,
            LoadSceneRelationship relationship = LoadSceneRelationship.Child, Action<DiContainer> extraBindings = null,
            Action<DiContainer> extraBindingsLate = null)
        {
            // Sibling from the root, None, or any other value falls back to the root. Example: the
            // hub, a child of the root, loads an activity as Sibling, so the host is the root.
            SceneContextLoader host = relationship == LoadSceneRelationship.Child ? this
                : relationship == LoadSceneRelationship.Sibling && parent != null ? parent : Root;
            if (mode == LoadSceneMode.Single)
            {
                // ToArray is needed because Unload removes each child from this list while the
                // loop runs.
                foreach (SceneContextLoader child in host.children.ToArray())
                {
                    await host.Unload(child);
                }
            }

            var loader = new SceneContextLoader(host, sceneName, Registry);
            host.children.Add(loader);
            // With the hub example the host has no parent, so Unity replaces every open scene. A
            // nested host loads additively instead.
            await host.container.Resolve<ZenjectSceneLoader>().LoadSceneAsync(sceneName,
                mode == LoadSceneMode.Single && host.parent == null ? LoadSceneMode.Single : LoadSceneMode.Additive,
                container =>
                {
                    // The node only gets its container here, during the scene's installation, so
                    // it cannot load children before this await ends.
                    loader.container = container;
                    container.BindInterfacesAndSelfTo<SceneContextLoader>().FromInstance(loader);
                    extraBindings?.Invoke(container);
                },
                relationship == LoadSceneRelationship.None ? LoadSceneRelationship.None : LoadSceneRelationship.Child,
                extraBindingsLate);
            // The scene loaded last is the active one while it is open: what it makes goes with it.
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
            return loader;
        }

        public async UniTask UnloadSceneAsync(string sceneName)
        {
            // Only direct children are searched; a scene this node did not load is still unloaded
            // if it is open.
            SceneContextLoader child = children.Find(c => c.sceneName == sceneName);
            if (child != null)
            {
                await Unload(child);
            }
            else if (IsLoaded(sceneName))
            {
                await SceneManager.UnloadSceneAsync(sceneName);
            }
        }

        public bool IsLoaded(string sceneName)
        {
            return SceneManager.GetSceneByName(sceneName).isLoaded;
        }

        /// <summary>
        /// Grandchildren are unloaded before the child's own scene, so the deepest scenes go first.
        /// </summary>
        private async UniTask Unload(SceneContextLoader child)
        {
            foreach (SceneContextLoader grandChild in child.children.ToArray())
            {
                await child.Unload(grandChild);
            }
            children.Remove(child);
            if (IsLoaded(child.sceneName))
            {
                await SceneManager.UnloadSceneAsync(child.sceneName);
            }
        }
    }
}
