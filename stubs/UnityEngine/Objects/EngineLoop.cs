// Stand-in for the Unity engine (UnityEngine): the frame loop, message dispatch, coroutine scheduler and deferred destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Stand-in hook: what the engine's player loop does, driven by the Player and the tests.</summary>
    public static class EngineLoop
    {
        public const float FrameStep = 1f / 60f;

        static string dataPath = Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId);

        /// <summary>Application.persistentDataPath (default: a temp folder of this process); PlayerPrefs persist here.</summary>
        public static string DataPath
        {
            get => dataPath;
            set { dataPath = value; PlayerPrefs.Reload(); }
        }

        /// <summary>Application.systemLanguage: the device's language (English unless set).</summary>
        public static SystemLanguage SystemLanguage = SystemLanguage.English;

        public static event Action PreUpdate, PostUpdate, PostLateUpdate;

        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();   // awoken, by execution order
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static readonly List<GameObject> pending = new List<GameObject>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, int> orders = new Dictionary<Type, int>();
        static int batchDepth;
        internal static bool inFrame;

        enum Phase { Fixed, Update, EndOfFrame }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Frame()
        {
            inFrame = true;
            System.Threading.SynchronizationContext.SetSynchronizationContext(MainThread);
            try
            {
                Time.Advance();
                Input.BeginFrame();
                var actions = nextFrame.ToArray();
                nextFrame.Clear();
                foreach (var a in actions) Guard(a);
                if (batchDepth == 0) Flush();
                RunStarts();
                // FixedUpdate, and coroutines waiting on WaitForFixedUpdate, run exactly once per
                // frame here, before Update. Unity runs them once per fixed timestep instead, so a
                // frame can have none or several.
                Each("FixedUpdate");
                Resume(Phase.Fixed);
                Raise(PreUpdate);
                Each("Update");
                Resume(Phase.Update);
                Raise(PostUpdate);
                Each("LateUpdate");
                Raise(PostLateUpdate);
                Resume(Phase.EndOfFrame);
                var due = destroyQueue.Where(d => d.time <= Time.time).ToArray();
                destroyQueue.RemoveAll(d => d.time <= Time.time);
                foreach (var d in due) DestroyNow(d.obj);
                Input.EndFrame();
            }
            finally { inFrame = false; }
        }

        /// <summary>A fresh world: every object destroyed (with its messages), scenes, time, input, the random seed and pending work reset.</summary>
        public static void Reset()
        {
            foreach (var root in SceneManager.AllRoots()) Guard(() => DestroyNow(root));
            SceneManager.Clear();
            behaviours.Clear(); startQueue.Clear(); routines.Clear(); destroyQueue.Clear(); pending.Clear(); nextFrame.Clear();
            batchDepth = 0;
            Time.Reset();
            Input.Reset();
            Random.InitState(0);
            Resources.ClearCache();
            PlayerPrefs.Reload();
            SystemLanguage = SystemLanguage.English;
        }

        /// <summary>OnApplicationPause / OnApplicationFocus (bool) to every behaviour.</summary>
        public static void SendApplicationMessage(string name, bool value)
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed) Send(b, name, value);
        }

        /// <summary>OnApplicationQuit to every behaviour, then Application.quitting.</summary>
        public static void Quit()
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed) Send(b, "OnApplicationQuit");
            Application.RaiseQuitting();
        }

        internal static void NextFrame(Action a) => nextFrame.Add(a);

        /// <summary>The main thread's context, as the engine's: work posted to it (an async void method's continuation or
        /// exception) runs at the start of the next frame, and an exception is logged instead of ending the process.</summary>
        static readonly MainThreadContext MainThread = new MainThreadContext();

        sealed class MainThreadContext : System.Threading.SynchronizationContext
        {
            public override void Post(System.Threading.SendOrPostCallback d, object state) => NextFrame(() => d(state));
            public override void Send(System.Threading.SendOrPostCallback d, object state) => d(state);
        }

        /// <summary>While above 0, new GameObjects are assets (prefabs, clones being built): in no scene, not woken.</summary>
        internal static int assetDepth;

        internal static void Register(GameObject go)
        {
            if (assetDepth == 0) go.MoveToScene(SceneManager.NewObjectScene());
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        static void Raise(Action e)
        {
            if (e == null) return;
            foreach (Action h in e.GetInvocationList()) Guard(h);
        }

        // ---- messages ----

        static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
            return methods[(type, name, args)] = m;
        }

        internal static int Order(Type type)
        {
            if (!orders.TryGetValue(type, out int o))
                orders[type] = o = type.GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;
            return o;
        }

        /// <summary>Calls the named message if the behaviour's class declares it; an exception is logged.</summary>
        static object Send(MonoBehaviour b, string name, object arg = null)
        {
            var m = Method(b.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return null;
            try { return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null); }
            catch (Exception e) { Debug.LogException(e); return null; }
        }

        static void Each(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b.running && b.started && !b.destroyed) Send(b, message);
        }

        static void RunStarts()
        {
            for (int round = 0; round < 100 && startQueue.Count > 0; round++)
            {
                var batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (var b in batch)
                {
                    b.startQueued = false;
                    if (b.destroyed || !b.running || b.started) continue;
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
                }
            }
        }

        // ---- activation ----

        internal static void BeginBatch() => batchDepth++;

        /// <summary>Ends a batch (scene build or Instantiate): Awake/OnEnable of everything activated in it.</summary>
        internal static void EndBatch(IEnumerable<GameObject> roots)
        {
            pending.AddRange(roots);
            if (--batchDepth == 0) Flush();
        }

        static void Flush()
        {
            if (pending.Count == 0) return;
            var roots = pending.Distinct().ToArray();
            pending.Clear();
            Wake(roots);
        }

        internal static void Activate(GameObject go)
        {
            if (batchDepth > 0) pending.Add(go);
            else Wake(new[] { go });
        }

        internal static void Added(MonoBehaviour b)
        {
            if (b.gameObject.activeInHierarchy) Activate(b.gameObject);
        }

        /// <summary>Awake then OnEnable of each behaviour under roots that is now active: by execution order, then hierarchy.</summary>
        static void Wake(GameObject[] roots)
        {
            var list = roots.SelectMany(r => r.transform.SelfAndDescendants(false))
                .SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>())
                .Where(b => !b.awoken || (b.enabled && !b.running))
                .Distinct()
                .OrderBy(b => Order(b.GetType()))
                .ToArray();
            foreach (var b in list)
            {
                if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
                if (!b.awoken)
                {
                    b.awoken = true;
                    int order = Order(b.GetType());
                    int at = behaviours.FindLastIndex(x => Order(x.GetType()) <= order) + 1;
                    behaviours.Insert(at, b);
                    Send(b, "Awake");
                }
                if (b.enabled && !b.running && !b.destroyed && b.gameObject.activeInHierarchy) Enable(b);
            }
        }

        static void Enable(MonoBehaviour b)
        {
            b.running = true;
            if (!b.started && !b.startQueued)
            {
                b.startQueued = true;
                startQueue.Add(b);
            }
            Send(b, "OnEnable");
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (!b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (b.enabled && !b.running) Enable(b);
            else if (!b.enabled && b.running) { b.running = false; Send(b, "OnDisable"); }
        }

        /// <summary>OnDisable of each running behaviour under go; their coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var b in go.transform.SelfAndDescendants().SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>()).ToArray())
            {
                StopRoutines(b);
                if (b.running) { b.running = false; Send(b, "OnDisable"); }
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float time)
        {
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            destroyQueue.Add((obj, time));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                var all = go.transform.SelfAndDescendants().ToArray();
                foreach (var b in all.SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>()).ToArray()) Retire(b);
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                else go.MoveToScene(null);
                foreach (var t in all)
                {
                    t.gameObject.destroyed = true;
                    foreach (var c in t.gameObject.components) c.destroyed = true;
                }
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
                if (c is MonoBehaviour b)
                {
                    StopRoutines(b);
                    if (b.running) { b.running = false; Send(b, "OnDisable"); }
                    Retire(b);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Retire(MonoBehaviour b)
        {
            StopRoutines(b);
            if (b.awoken && !b.destroyed) Send(b, "OnDestroy");
            behaviours.Remove(b);
            b.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            routines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (var co in routines)
                if (ReferenceEquals(co.owner, owner)) co.done = true;
        }

        static void Resume(Phase phase)
        {
            foreach (var co in routines.ToArray())
            {
                if (co.done) continue;
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                bool ready;
                switch (co.wait)
                {
                    // WaitForEndOfFrame resumes right after LateUpdate, because nothing is
                    // rendered here. Unity resumes it after the frame has been rendered.
                    case WaitForEndOfFrame _: ready = phase == Phase.EndOfFrame; break;
                    case WaitForFixedUpdate _: ready = phase == Phase.Fixed; break;
                    case WaitForSeconds _: ready = phase == Phase.Update && Time.time >= co.resumeTime && Time.frameCount > co.yieldFrame; break;
                    case Coroutine other: ready = phase == Phase.Update && other.done; break;
                    case AsyncOperation op: ready = phase == Phase.Update && op.isDone; break;
                    default: ready = phase == Phase.Update && Time.frameCount > co.yieldFrame; break;
                }
                if (ready) Step(co);
            }
            routines.RemoveAll(c => c.done);
        }

        /// <summary>Runs the coroutine to its next yield; a yielded IEnumerator runs nested.</summary>
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.done = true;
                    foreach (var waiting in routines.ToArray())
                        if (waiting.wait == co && !waiting.done) Step(waiting);
                    return;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
                return;
            }
        }
    }
}
