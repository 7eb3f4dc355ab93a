using System;
using UniRx;
using UnityEngine;

namespace TalreLin.Treatments
{
    /// <summary>
    /// Sends the requests through UniRx's WWW observables. Each subscription sends the request again, so a Retry resends
    /// it; an error answer comes as OnError.
    /// </summary>
    public class ObservableWebRequestHandler : IObservableWebRequestHandler
    {
        public IObservable<string> Post(string url, WWWForm form) => ObservableWWW.Post(url, form);

        public IObservable<string> Get(string url) => ObservableWWW.Get(url);
    }
}
