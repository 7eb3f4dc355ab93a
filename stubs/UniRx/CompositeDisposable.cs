// Replacement for UniRx: CompositeDisposable and AddTo (to a CompositeDisposable, or to a component: disposed when its GameObject is destroyed).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    /// <summary>
    /// Unlike UniRx's, this CompositeDisposable takes no lock, and its Add does no null check,
    /// where UniRx throws ArgumentNullException on a null item.
    /// </summary>
    public sealed class CompositeDisposable : IDisposable
    {
        readonly List<IDisposable> disposables = new List<IDisposable>();
        bool disposed;

        // Once disposed, what is added is disposed at once.
        public void Add(IDisposable item)
        {
            if (disposed) item.Dispose();
            else disposables.Add(item);
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            foreach (var item in disposables) item.Dispose();
            disposables.Clear();
        }
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null)
            {
                disposable.Dispose();
                return disposable;
            }
            var trigger = component.GetComponent<ObservableDestroyTrigger>();
            if (trigger == null) trigger = component.gameObject.AddComponent<ObservableDestroyTrigger>();
            trigger.Add(disposable);
            return disposable;
        }
    }

    internal sealed class ObservableDestroyTrigger : MonoBehaviour
    {
        CompositeDisposable disposables;

        public void Add(IDisposable disposable) => (disposables ??= new CompositeDisposable()).Add(disposable);

        void OnDestroy()
        {
            disposables?.Dispose();
        }
    }
}
