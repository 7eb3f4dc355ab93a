// Replacement for Zenject: the contexts (ProjectContext, SceneContext, StaticContext), SceneContextRegistry and
// ZenjectSceneLoader with LoadSceneRelationship.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    /// <summary>A context installs its container and injects its behaviours (in its Awake), runs Initialize in its Start
    /// (after the Awakes of its scene, before their Starts), Tick/LateTick each frame, and disposes when its object is destroyed.</summary>
    public abstract class Context : MonoBehaviour
    {
        public DiContainer Container { get; private set; }
        public IEnumerable<MonoInstaller> Installers { get; set; } = new List<MonoInstaller>();
        public IEnumerable<ScriptableObjectInstaller> ScriptableObjectInstallers { get; set; } = new List<ScriptableObjectInstaller>();

        /// <summary>Extra bindings, the ScriptableObjectInstallers, the MonoInstallers (those set and those on this object),
        /// the late extra bindings, QueueForInject, then the behaviours under roots as they were before the install; then the
        /// initializables, tickables and disposables are made.
        /// A failing installer or injection is logged and the rest goes on.</summary>
        internal void Install(DiContainer container, IEnumerable<GameObject> roots, Action<DiContainer> extraBindings, Action<DiContainer> extraBindingsLate)
        {
            Container = container;
            var behaviours = roots.SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true))
                .Where(b => !(b is MonoInstaller) && !(b is Context)).ToList();
            if (extraBindings != null) DiContainer.Guard(() => extraBindings(container));
            foreach (var binding in behaviours.OfType<ZenjectBinding>())
                DiContainer.Guard(() => binding.Bind(container));
            foreach (var installer in ScriptableObjectInstallers.Where(i => i != null))
                DiContainer.Guard(() => { container.Inject(installer); installer.InstallBindings(); });
            foreach (var installer in Installers.Concat(GetComponents<MonoInstaller>()).Where(i => i != null).Distinct())
                DiContainer.Guard(() => { container.Inject(installer); installer.InstallBindings(); });
            if (extraBindingsLate != null) DiContainer.Guard(() => extraBindingsLate(container));
            container.FlushQueue();
            container.InjectAll(behaviours);
            container.ResolveRoots();
        }

        protected void Start() => Container?.Initialize();

        protected void Update() => Container?.Tick();

        protected void LateUpdate() => Container?.LateTick();

        protected virtual void OnDestroy() => Container?.Disposables.DisposeAll();
    }

    /// <summary>The one context above all scenes, made (DontDestroyOnLoad) when first needed and again after it is destroyed.</summary>
    public class ProjectContext : Context
    {
        /// <summary>Stand-in hook (the Player sets it): adds the installer components to the new ProjectContext object before its install.</summary>
        public static Action<GameObject> PrefabBuilder;

        static ProjectContext instance;

        public static bool HasInstance => instance != null;

        public static ProjectContext Instance
        {
            get
            {
                if (instance == null) Create();
                return instance;
            }
        }

        /// <summary>Built inactive, like a prefab copy, so its components are injected before their Awake.</summary>
        static void Create()
        {
            var go = new GameObject("ProjectContext");
            go.SetActive(false);
            DontDestroyOnLoad(go);
            instance = go.AddComponent<ProjectContext>();
            PrefabBuilder?.Invoke(go);
            var container = new DiContainer(StaticContext.Container, true);
            container.BindInstance(instance);
            container.BindInstance(SceneContextRegistry.Shared);
            container.BindInstance(new ZenjectSceneLoader(container));
            instance.Install(container, new[] { go }, null, null);
            go.SetActive(true);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (instance == this) instance = null;
        }
    }

    /// <summary>A scene's context; its Awake runs before the other Awakes of the scene.</summary>
    [DefaultExecutionOrder(-9999)]
    public class SceneContext : Context
    {
        // Set by ZenjectSceneLoader for the next SceneContext that wakes.
        internal static DiContainer NextParent;
        internal static Action<DiContainer> NextExtraBindings, NextExtraBindingsLate;

        public IEnumerable<string> ContractNames { get; set; } = new List<string>();
        public IEnumerable<string> ParentContractNames { get; set; } = new List<string>();

        /// <summary>Parent: the loader's choice, else a loaded SceneContext whose ContractNames meet ParentContractNames,
        /// else the ProjectContext.</summary>
        void Awake()
        {
            var parent = NextParent ?? SceneContextRegistry.Shared.Contexts
                .FirstOrDefault(c => c != this && c.ContractNames.Intersect(ParentContractNames).Any())?.Container
                ?? ProjectContext.Instance.Container;
            var extraBindings = NextExtraBindings;
            var extraBindingsLate = NextExtraBindingsLate;
            NextParent = null;
            NextExtraBindings = NextExtraBindingsLate = null;
            var container = new DiContainer(parent, true);
            container.BindInstance(this);
            container.BindInstance(new ZenjectSceneLoader(container));
            SceneContextRegistry.Shared.Add(this);
            Install(container, gameObject.scene.GetRootGameObjects(), extraBindings, extraBindingsLate);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            SceneContextRegistry.Shared.Remove(this);
        }
    }

    /// <summary>The container above the ProjectContext's; what is bound here is seen by every context.</summary>
    public static class StaticContext
    {
        static DiContainer container;

        public static DiContainer Container => container ??= new DiContainer();
    }

    /// <summary>The SceneContexts of the loaded scenes (bound in the ProjectContext).</summary>
    public class SceneContextRegistry
    {
        internal static readonly SceneContextRegistry Shared = new SceneContextRegistry();
        readonly List<SceneContext> contexts = new List<SceneContext>();

        internal IEnumerable<SceneContext> Contexts => contexts.Where(c => c != null).ToList();
        internal void Add(SceneContext context) => contexts.Add(context);
        internal void Remove(SceneContext context) => contexts.Remove(context);

        public SceneContext TryGetSceneContextForScene(Scene scene) => Contexts.FirstOrDefault(c => c.gameObject.scene == scene);

        public DiContainer GetContainerForScene(Scene scene) => TryGetSceneContextForScene(scene)?.Container
            ?? throw new InvalidOperationException($"Zenject: no SceneContext in scene {scene.name}");
    }

    public enum LoadSceneRelationship
    {
        None,    // the new scene's parent comes from its ParentContractNames, else the ProjectContext
        Child,   // the new scene's container is under the loader's
        Sibling  // the new scene's container is under the loader's parent
    }

    /// <summary>Loads a scene whose SceneContext gets the extra bindings and the parent the relationship names (bound in each context).</summary>
    public class ZenjectSceneLoader
    {
        readonly DiContainer container;

        internal ZenjectSceneLoader(DiContainer container) { this.container = container; }

        public AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode loadMode = LoadSceneMode.Single,
            Action<DiContainer> extraBindings = null, LoadSceneRelationship containerMode = LoadSceneRelationship.None,
            Action<DiContainer> extraBindingsLate = null)
        {
            SceneContext.NextParent = containerMode == LoadSceneRelationship.Child ? container
                : containerMode == LoadSceneRelationship.Sibling ? container.Parent : null;
            SceneContext.NextExtraBindings = extraBindings;
            SceneContext.NextExtraBindingsLate = extraBindingsLate;
            return SceneManager.LoadSceneAsync(sceneName, loadMode);
        }
    }
}
