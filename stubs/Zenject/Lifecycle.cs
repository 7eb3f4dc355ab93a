// Replacement for Zenject: IInitializable, ITickable, ILateTickable, DisposableManager and LazyInject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenject
{
    /// <summary>Initialize runs once, from its context's Start: after every injection and every Awake of the context's scene.</summary>
    public interface IInitializable
    {
        void Initialize();
    }

    /// <summary>Tick runs each frame from its context's Update.</summary>
    public interface ITickable
    {
        void Tick();
    }

    /// <summary>LateTick runs each frame from its context's LateUpdate.</summary>
    public interface ILateTickable
    {
        void LateTick();
    }

    /// <summary>What a context disposes when its object is destroyed: its IDisposable bindings and what is Added here, last first.</summary>
    public class DisposableManager
    {
        readonly List<IDisposable> disposables = new List<IDisposable>();

        public void Add(IDisposable disposable)
        {
            if (!disposables.Contains(disposable)) disposables.Add(disposable);
        }

        public void Remove(IDisposable disposable) => disposables.Remove(disposable);

        internal void DisposeAll()
        {
            var all = Enumerable.Reverse(disposables).ToList();
            disposables.Clear();
            foreach (var d in all) DiContainer.Guard(d.Dispose);
        }
    }

    /// <summary>Resolves T on the first read of Value.</summary>
    public class LazyInject<T>
    {
        readonly Func<object> resolve;
        bool resolved;
        T value;

        internal LazyInject(Func<object> resolve) { this.resolve = resolve; }

        public T Value
        {
            get
            {
                if (!resolved) { value = (T)resolve(); resolved = true; }
                return value;
            }
        }
    }
}
