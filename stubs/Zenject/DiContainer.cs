// Replacement for Zenject: DiContainer and IInstantiator, the container (bindings, resolution, injection, prefabs and
// components made through it, and the kernel work of its context: Initialize, Tick, LateTick, Dispose).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public interface IInstantiator
    {
        GameObject InstantiatePrefab(Object prefab);
        GameObject InstantiatePrefab(Object prefab, Transform parentTransform);
        T InstantiatePrefabForComponent<T>(Object prefab);
        T InstantiatePrefabForComponent<T>(Object prefab, Transform parentTransform);
        T InstantiateComponent<T>(GameObject gameObject) where T : Component;
    }

    /// <summary>An extra argument (WithArguments, Installer.Install): used once, for the first injection point its type fits.</summary>
    internal sealed class TypeValuePair
    {
        public readonly Type Type;
        public readonly object Value;
        public TypeValuePair(Type type, object value) { Type = type; Value = value; }
    }

    /// <summary>One binding statement: its contracts and how it gives their values.</summary>
    internal sealed class BindInfo
    {
        public List<Type> Contracts;
        public List<Type> Concretes; // null: each contract is its own concrete type (ToSelf)
        public object Id;
        public bool Single;
        public bool HasInstance;
        public object Instance;
        public Func<DiContainer, object> Factory; // made once per container (factory bindings)
        public object Made;
        public bool IsMade;
        public List<TypeValuePair> Args = new List<TypeValuePair>();
        public Type WhenInjectedInto;

        public BindInfo Clone()
        {
            var copy = (BindInfo)MemberwiseClone();
            copy.Contracts = new List<Type>(Contracts);
            copy.Made = null;
            copy.IsMade = false;
            return copy;
        }
    }

    public class DiContainer : IInstantiator
    {
        [ThreadStatic] static int depth;

        readonly List<BindInfo> bindings = new List<BindInfo>();
        readonly List<BindInfo> subContainerBindings = new List<BindInfo>();
        readonly Dictionary<Type, object> singletons = new Dictionary<Type, object>();
        readonly Dictionary<Type, int> initializeOrder = new Dictionary<Type, int>();
        List<object> queued; // not null while the owning context installs
        List<IInitializable> initializables = new List<IInitializable>();
        List<ITickable> tickables = new List<ITickable>();
        List<ILateTickable> lateTickables = new List<ILateTickable>();
        internal readonly DisposableManager Disposables = new DisposableManager();
        internal DiContainer Parent { get; }

        public DiContainer() { }

        internal DiContainer(DiContainer parent, bool installing)
        {
            Parent = parent;
            if (installing) queued = new List<object>();
            if (parent == null) return;
            subContainerBindings.AddRange(parent.subContainerBindings);
            bindings.AddRange(parent.subContainerBindings.Select(b => b.Clone()));
        }

        // ---- binding ----

        public BinderGeneric<TContract> Bind<TContract>() => new BinderGeneric<TContract>(this, Add(new[] { typeof(TContract) }, null));
        public BinderBase Bind(Type type) => new BinderBase(this, Add(new[] { type }, null));
        public BinderBase BindInstance<TContract>(TContract instance) => Bind<TContract>().FromInstance(instance);
        public BinderBase BindInterfacesTo<T>() => BindInterfacesTo(typeof(T));
        public BinderBase BindInterfacesTo(Type type) => new BinderBase(this, Add(type.GetInterfaces(), type));
        public BinderBase BindInterfacesAndSelfTo<T>() => new BinderBase(this, Add(typeof(T).GetInterfaces().Append(typeof(T)), typeof(T)));
        public void BindInitializableExecutionOrder<T>(int order) => initializeOrder[typeof(T)] = order;

        public FactoryBinder<TContract, TFactory> BindFactory<TContract, TFactory>() where TFactory : PlaceholderFactory<TContract>
        {
            var binder = new FactoryBinder<TContract, TFactory>();
            Add(new[] { typeof(TFactory) }, null).Factory = c =>
            {
                var factory = (TFactory)c.Instantiate(typeof(TFactory), null);
                factory.Creator = () => binder.Create(c);
                return factory;
            };
            return binder;
        }

        /// <summary>Whether this container or a parent has a binding of T (without id).</summary>
        public bool HasBinding<T>()
        {
            for (var c = this; c != null; c = c.Parent)
                if (c.bindings.Any(b => b.Id == null && b.Contracts.Contains(typeof(T)))) return true;
            return false;
        }

        public bool Unbind<T>()
        {
            var removed = bindings.Count(b => b.Id == null && b.Contracts.Remove(typeof(T)));
            bindings.RemoveAll(b => b.Contracts.Count == 0);
            return removed > 0;
        }

        public void UnbindInterfacesTo<T>()
        {
            foreach (var b in bindings.Where(b => b.Concretes != null && b.Concretes.Contains(typeof(T))))
                b.Contracts.RemoveAll(c => c.IsInterface && c.IsAssignableFrom(typeof(T)));
            bindings.RemoveAll(b => b.Contracts.Count == 0);
        }

        BindInfo Add(IEnumerable<Type> contracts, Type concrete)
        {
            var b = new BindInfo { Contracts = contracts.ToList(), Concretes = concrete == null ? null : new List<Type> { concrete } };
            bindings.Add(b);
            return b;
        }

        internal void MoveIntoSubContainers(BindInfo b)
        {
            bindings.Remove(b);
            subContainerBindings.Add(b);
        }

        // ---- resolution ----

        public T Resolve<T>() => (T)Resolve(typeof(T), null);

        internal object Resolve(Type type, object id) =>
            TryResolve(new InjectableInfo(type, id, false, false, null), null, null, out var value) ? value : throw Missing(type, null);

        /// <summary>Finds the value for one injection point of an object of type target: an extra argument, this container
        /// itself, the nearest binding (a parent's when this one has none), a LazyInject, or every match for a list.</summary>
        internal bool TryResolve(InjectableInfo need, Type target, List<TypeValuePair> args, out object value)
        {
            var type = need.MemberType;
            var arg = args?.FindIndex(a => type.IsAssignableFrom(a.Type)) ?? -1;
            if (arg >= 0)
            {
                value = args[arg].Value;
                args.RemoveAt(arg);
                return true;
            }
            value = null;
            if (need.Identifier == null && (type == typeof(DiContainer) || type == typeof(IInstantiator))) value = this;
            if (need.Identifier == null && type == typeof(DisposableManager)) value = Disposables;
            if (value != null) return true;
            for (var c = this; c != null; c = need.Local ? null : c.Parent)
            {
                var found = c.Providers(type, need.Identifier, target);
                if (found.Count > 1) throw new InvalidOperationException($"Zenject: {found.Count} bindings match {type} (injected into {target})");
                if (found.Count == 1)
                {
                    value = found[0]();
                    return true;
                }
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(LazyInject<>))
            {
                var inner = type.GetGenericArguments()[0];
                Func<object> get = () => Resolve(inner, need.Identifier);
                value = Activator.CreateInstance(type, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new object[] { get }, null);
                return true;
            }
            var element = ElementType(type);
            if (element == null) return false;
            var all = ResolveAll(element, need.Identifier, need.Local, target);
            if (all.Count == 0 && need.Optional) return false;
            var list = type.IsArray ? (IList)Array.CreateInstance(element, all.Count) : (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            for (var i = 0; i < all.Count; i++)
                if (type.IsArray) list[i] = all[i];
                else list.Add(all[i]);
            value = list;
            return true;
        }

        static Type ElementType(Type type)
        {
            if (type.IsArray) return type.GetElementType();
            if (!type.IsGenericType) return null;
            var definition = type.GetGenericTypeDefinition();
            return definition == typeof(List<>) || definition == typeof(IList<>) || definition == typeof(IEnumerable<>)
                ? type.GetGenericArguments()[0] : null;
        }

        List<object> ResolveAll(Type type, object id, bool local, Type target)
        {
            var all = new List<object>();
            for (var c = this; c != null; c = local ? null : c.Parent)
                all.AddRange(c.Providers(type, id, target).Select(p => p()));
            return all;
        }

        /// <summary>The value makers of this container's bindings that match (not yet run).</summary>
        List<Func<object>> Providers(Type type, object id, Type target) =>
            bindings.Where(b => b.Contracts.Contains(type) && Equals(b.Id, id)
                    && (b.WhenInjectedInto == null || target != null && b.WhenInjectedInto.IsAssignableFrom(target)))
                .ToList()
                .SelectMany(b => b.HasInstance
                    ? new Func<object>[] { () => b.Instance }
                    : (b.Concretes ?? new List<Type> { type }).Select(concrete => (Func<object>)(() => Produce(b, concrete))))
                .ToList();

        object Produce(BindInfo b, Type concrete)
        {
            // A cycle is only noticed here once making goes more than 100 levels deep; Zenject
            // reports a circular dependency from the chain of types it is building.
            if (depth > 100) throw new InvalidOperationException($"Zenject: circular dependency while making {concrete}");
            depth++;
            try
            {
                if (b.Factory != null)
                {
                    if (!b.IsMade) { b.Made = b.Factory(this); b.IsMade = true; }
                    return b.Made;
                }
                if (!b.Single) return Instantiate(concrete, b.Args);
                if (singletons.TryGetValue(concrete, out var single)) return single;
                var args = new List<TypeValuePair>(b.Args);
                single = Construct(concrete, args);
                singletons[concrete] = single; // stored before its members, so they may refer back to it
                InjectMembers(single, args);
                return single;
            }
            finally { depth--; }
        }

        static Exception Missing(Type type, Type target) =>
            new InvalidOperationException($"Zenject: nothing is bound to {type}" + (target != null ? $" (injected into {target})" : ""));

        // ---- construction and injection ----

        internal object Instantiate(Type type, List<TypeValuePair> args)
        {
            args = new List<TypeValuePair>(args ?? new List<TypeValuePair>());
            var instance = Construct(type, args);
            InjectMembers(instance, args);
            return instance;
        }

        public T Instantiate<T>(IEnumerable<object> extraArgs) =>
            (T)Instantiate(typeof(T), extraArgs.Select(a => new TypeValuePair(a.GetType(), a)).ToList());

        /// <summary>Makes an installer with the given arguments and runs its InstallBindings.</summary>
        internal void Install(Type installerType, params TypeValuePair[] args) =>
            ((InstallerBase)Instantiate(installerType, args.ToList())).InstallBindings();

        object Construct(Type type, List<TypeValuePair> args)
        {
            var ctor = InjectTypeInfo.Of(type).Constructor
                ?? throw new InvalidOperationException($"Zenject: {type} cannot be constructed (abstract, an engine object or no constructor)");
            return ctor.Factory(ctor.Parameters.Select(p => Value(p, type, args)).ToArray());
        }

        object Value(InjectableInfo need, Type target, List<TypeValuePair> args) =>
            TryResolve(need, target, args, out var value) ? value : need.Optional ? need.DefaultValue : throw Missing(need.MemberType, target);

        public void Inject(object injectable) => InjectMembers(injectable, null);

        /// <summary>Injects at once, or at the end of the install when the owning context is installing.</summary>
        public void QueueForInject(object instance)
        {
            if (queued != null) queued.Add(instance);
            else Inject(instance);
        }

        /// <summary>Fields and properties of the base class first, then those of the derived ones; then the [Inject] methods, in the same order.</summary>
        void InjectMembers(object instance, List<TypeValuePair> args)
        {
            var type = instance.GetType();
            var chain = new List<InjectTypeInfo>();
            for (var t = type; t != null; t = t.BaseType) chain.Insert(0, InjectTypeInfo.Of(t));
            foreach (var member in chain.SelectMany(i => i.Members))
            {
                if (TryResolve(member.Info, type, args, out var value)) member.Setter(instance, value);
                else if (!member.Info.Optional) throw Missing(member.Info.MemberType, type);
            }
            foreach (var method in chain.SelectMany(i => i.Methods))
                method.Action(instance, method.Parameters.Select(p => Value(p, type, args)).ToArray());
        }

        // ---- prefabs and components ----

        public GameObject InstantiatePrefab(Object prefab) => Spawn(prefab, null, null);
        public GameObject InstantiatePrefab(Object prefab, Transform parentTransform) => Spawn(prefab, parentTransform, null);
        /// <summary>
        /// This overload and the one below give null when the copy has no T component, unlike
        /// Zenject, which throws.
        /// </summary>
        public T InstantiatePrefabForComponent<T>(Object prefab) => Spawn(prefab, null, null).GetComponentInChildren<T>(true);
        public T InstantiatePrefabForComponent<T>(Object prefab, Transform parentTransform) => Spawn(prefab, parentTransform, null).GetComponentInChildren<T>(true);

        public T InstantiateComponent<T>(GameObject gameObject) where T : Component
        {
            var component = gameObject.AddComponent<T>();
            Inject(component);
            return component;
        }

        /// <summary>Copies the prefab while it is inactive, so the copy's Awake waits until its behaviours are injected.</summary>
        internal GameObject Spawn(Object prefab, Transform parent, string name)
        {
            var original = prefab as GameObject ?? (prefab as Component)?.gameObject;
            if (original == null) throw new ArgumentNullException(nameof(prefab), "Zenject: no prefab to instantiate");
            var active = original.activeSelf;
            original.SetActive(false);
            GameObject copy;
            try { copy = parent != null ? Object.Instantiate(original, parent) : Object.Instantiate(original); }
            finally { original.SetActive(active); }
            if (name != null) copy.name = name;
            InjectAll(copy.GetComponentsInChildren<MonoBehaviour>(true));
            copy.SetActive(active);
            return copy;
        }

        /// <summary>Injects each behaviour; one that fails is logged and the rest go on.</summary>
        internal void InjectAll(IEnumerable<MonoBehaviour> behaviours)
        {
            foreach (var b in behaviours) Guard(() => Inject(b));
        }

        // ---- kernel ----

        internal void FlushQueue()
        {
            while (queued != null && queued.Count > 0)
            {
                var next = queued[0];
                queued.RemoveAt(0);
                Guard(() => Inject(next));
            }
            queued = null;
        }

        /// <summary>At the end of the install: makes and collects this container's own initializables (ordered by
        /// BindInitializableExecutionOrder, lower first, then binding order), tickables and disposables.</summary>
        internal void ResolveRoots()
        {
            initializables = Local<IInitializable>()
                .Select((x, i) => (x, i)).OrderBy(p => OrderOf(p.x)).ThenBy(p => p.i).Select(p => p.x).ToList();
            tickables = Local<ITickable>();
            lateTickables = Local<ILateTickable>();
            foreach (var d in Local<IDisposable>()) Disposables.Add(d);
        }

        /// <summary>Runs Initialize once, from the context's Start (after every Awake of its scene).</summary>
        internal void Initialize()
        {
            var all = initializables;
            initializables = new List<IInitializable>();
            foreach (var i in all) Guard(i.Initialize);
        }

        List<T> Local<T>()
        {
            var all = new List<object>();
            foreach (var p in Providers(typeof(T), null, null)) Guard(() => all.Add(p()));
            return all.OfType<T>().Distinct().ToList();
        }

        int OrderOf(object o) => initializeOrder.Where(kv => kv.Key.IsInstanceOfType(o)).Select(kv => kv.Value).FirstOrDefault();

        internal void Tick() { foreach (var t in tickables.ToList()) Guard(t.Tick); }
        internal void LateTick() { foreach (var t in lateTickables.ToList()) Guard(t.LateTick); }

        /// <summary>
        /// Any exception is logged and swallowed so the caller goes on; in Zenject, failures in
        /// installing, injecting, Initialize or Tick propagate to the caller instead.
        /// </summary>
        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
