/*
 * Declares a dialog coordinator that Zenject initializes and disposes: providers can be added,
 * removed or checked, typed requests come back as observables, and requests can be counted or all
 * destroyed.
 */
using System;
using Zenject;

namespace TalreLin.AccountServices.UserDialog
{
    public interface IUserDialogManager: IInitializable, IDisposable
    {
        IObservable<T> Request<T>(string title, string message, string ok, string cancel, params object[] args);
        void DestroyAllRequests();
        int RequestCount { get; }
        void AddProvider(IUserDialogProvider provider);
        void RemoveProvider(IUserDialogProvider provider);
        bool HasProvider(IUserDialogProvider provider);
    }
}
