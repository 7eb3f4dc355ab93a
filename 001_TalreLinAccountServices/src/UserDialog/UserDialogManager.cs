using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Zenject;

namespace TalreLin.AccountServices.UserDialog
{
    /// <summary>
    /// Shows the requested dialogs one at a time, in the order asked: a request waits until the one
    /// before it is answered. Each request goes to the provider of its answer type; the providers
    /// under this object are added on Initialize.
    /// </summary>
    public class UserDialogManager : MonoBehaviour, IUserDialogManager, IInitializable
    {
        private readonly List<IUserDialogProvider> providers = new List<IUserDialogProvider>();
        private readonly Queue<Func<IDisposable>> waiting = new Queue<Func<IDisposable>>();
        private IDisposable shown;

        public int RequestCount => waiting.Count + (shown != null ? 1 : 0);

        public void Initialize()
        {
            foreach (var provider in GetComponentsInChildren<IUserDialogProvider>(true))
            {
                if (!HasProvider(provider))
                {
                    AddProvider(provider);
                }
            }
        }

        public IObservable<T> Request<T>(string title, string message, string ok, string cancel, params object[] args)
        {
            var provider = providers.OfType<IUserDialogProvider<T>>().First(p => p.RequestType == typeof(T));
            var answer = new AsyncSubject<T>();
            answer.Subscribe(_ =>
            {
                shown = null;
                ShowNext();
            });
            waiting.Enqueue(() => provider.Request(title, message, ok, cancel, args).Subscribe(answer));
            if (shown == null)
            {
                ShowNext();
            }
            return answer;
        }

        /// <summary>
        /// Drops the waiting requests and ends the shown dialog; their observers get no answer.
        /// </summary>
        public void DestroyAllRequests()
        {
            waiting.Clear();
            shown?.Dispose();
            shown = null;
            foreach (var dialog in providers.OfType<IUserDialog>().Where(d => d.IsWaitingForUser))
            {
                dialog.Dispose();
            }
        }

        public void AddProvider(IUserDialogProvider provider)
        {
            providers.Add(provider);
        }

        public void RemoveProvider(IUserDialogProvider provider)
        {
            providers.Remove(provider);
        }

        public bool HasProvider(IUserDialogProvider provider)
        {
            return providers.Contains(provider);
        }

        public void Dispose()
        {
            DestroyAllRequests();
        }

        private void ShowNext()
        {
            if (waiting.Count > 0)
            {
                shown = waiting.Dequeue()();
            }
        }
    }
}
