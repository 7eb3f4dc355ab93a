/*
 * Adds a typed display request whose result arrives as an observable of T.
 */
using System;
using valrovia.ViewSystem;

namespace TalreLin.AccountServices.UserDialog
{
    public interface IUserDialog<T> : IUserDialog
    {
        IObservable<T> DisplayRequest(string title, string message, string ok, string cancel, params object[] args);
    }
}
