// Replacement for UniRx's ObservableWebRequest: there is no network here, so every request fails (on the next frame) with a WebException.
using System;
using System.Collections.Generic;
using System.Net;
using System.Reactive.Linq;
using UnityEngine;

namespace UniRx
{
    public static class ObservableWebRequest
    {
        public static IObservable<string> Put(string url, byte[] data, Dictionary<string, string> headers = null, IProgress<float> progress = null)
        {
            return System.Reactive.Linq.Observable.Defer(() =>
            {
                Debug.Log($"ObservableWebRequest: PUT {url} ({data?.Length ?? 0} bytes): no network");
                return System.Reactive.Linq.Observable.Throw<string>(new WebException("No network: PUT " + url), FrameScheduler.Instance);
            });
        }
    }
}
