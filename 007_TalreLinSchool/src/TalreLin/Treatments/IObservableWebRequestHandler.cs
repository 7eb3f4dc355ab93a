using System;
using UnityEngine;

namespace TalreLin.Treatments
{
    /// <summary>
    /// Sends web requests and gives the answer's text as an observable.
    /// </summary>
    public interface IObservableWebRequestHandler
    {
        IObservable<string> Post(string url, WWWForm form);

        IObservable<string> Get(string url);
    }
}
