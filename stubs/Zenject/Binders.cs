// Replacement for Zenject: the fluent binders returned by DiContainer.Bind... (To, FromInstance, AsSingle, WithId, ...).
using System;
using System.Collections.Generic;
using System.Linq;
using Object = UnityEngine.Object;

namespace Zenject
{
    public class BinderBase
    {
        internal readonly DiContainer Container;
        internal readonly BindInfo Info;

        internal BinderBase(DiContainer container, BindInfo info)
        {
            Container = container;
            Info = info;
        }

        public BinderBase To(IEnumerable<Type> concreteTypes)
        {
            Info.Concretes = concreteTypes.ToList();
            return this;
        }

        /// <summary>Binds to every selected type that fits all the contracts.</summary>
        public BinderBase To(Action<ConventionSelectTypesBinder> selection)
        {
            var select = new ConventionSelectTypesBinder();
            selection(select);
            return To(select.Types.Where(t => Info.Contracts.All(c => c.IsAssignableFrom(t))));
        }

        public BinderBase ToSelf()
        {
            Info.Concretes = null;
            return this;
        }

        public BinderBase FromInstance(object instance)
        {
            Info.HasInstance = true;
            Info.Instance = instance;
            return this;
        }

        public BinderBase WithId(object identifier)
        {
            Info.Id = identifier;
            return this;
        }

        /// <summary>One instance per concrete type in this container, shared by every binding to it.</summary>
        public BinderBase AsSingle()
        {
            Info.Single = true;
            return this;
        }

        public BinderBase WithArguments(params object[] args)
        {
            // Null arguments are dropped here, since their type cannot be read from them; Zenject
            // does not accept null in this argument list and fails instead.
            Info.Args.AddRange(args.Where(a => a != null).Select(a => new TypeValuePair(a.GetType(), a)));
            return this;
        }

        public BinderBase WhenInjectedInto<T>()
        {
            Info.WhenInjectedInto = typeof(T);
            return this;
        }

        /// <summary>The binding is not used here but in every container made under this one (a child scene's).</summary>
        public BinderBase MoveIntoAllSubContainers()
        {
            Container.MoveIntoSubContainers(Info);
            return this;
        }
    }

    public class BinderGeneric<TContract> : BinderBase
    {
        internal BinderGeneric(DiContainer container, BindInfo info) : base(container, info) { }

        public BinderBase To<TConcrete>() where TConcrete : TContract => To(new[] { typeof(TConcrete) });
    }

    public class ConventionSelectTypesBinder
    {
        internal IEnumerable<Type> Types = Type.EmptyTypes;

        public void AllNonAbstractClasses() =>
            Types = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(Loadable)
                .Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters).ToList();

        static IEnumerable<Type> Loadable(System.Reflection.Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }
    }

    /// <summary>BindFactory: the factory's Create makes a new TContract through the container, or copies a prefab.</summary>
    public class FactoryBinder<TContract, TFactory> where TFactory : PlaceholderFactory<TContract>
    {
        Object prefab;
        string gameObjectName;

        internal FactoryBinder() { }

        public FactoryBinder<TContract, TFactory> FromComponentInNewPrefab(Object prefab)
        {
            this.prefab = prefab;
            return this;
        }

        public FactoryBinder<TContract, TFactory> WithGameObjectName(string gameObjectName)
        {
            this.gameObjectName = gameObjectName;
            return this;
        }

        internal TContract Create(DiContainer container) => prefab == null
            ? (TContract)container.Instantiate(typeof(TContract), null)
            : container.Spawn(prefab, null, gameObjectName).GetComponentInChildren<TContract>(true);
    }
}
