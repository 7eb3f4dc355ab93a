/*
 * The untyped provider exposes a Type for its requests, and the generic provider returns typed
 * request results as observables.
 */
using System;

namespace TalreLin.AccountServices.UserDialog
{
    public interface IUserDialogProvider
    {
        Type RequestType { get; }
    }
    
    public interface IUserDialogProvider<T> : IUserDialogProvider
    {
        IObservable<T> Request(string title, string message, string ok, string cancel, params object[] args);
    }
}
