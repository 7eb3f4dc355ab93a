// Replacement for UniRx: the Observable factories and operators the game calls, handed on to System.Reactive; time runs on the frame loop.
using System;
using System.Runtime.ExceptionServices;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<T> Return<T>(T value) => Rx.Return(value);

        public static IObservable<T> Empty<T>() => Rx.Empty<T>();

        public static IObservable<T> Merge<T>(this IObservable<IObservable<T>> sources, int maxConcurrent) => Rx.Merge(sources, maxConcurrent);

        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector) => Rx.Select(source, selector);

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) => Rx.Do(source, onNext);

        public static IObservable<T> Retry<T>(this IObservable<T> source, int retryCount) => Rx.Retry(source, retryCount);

        public static IObservable<T> Catch<T, TException>(this IObservable<T> source, Func<TException, IObservable<T>> errorHandler)
            where TException : Exception
            => Rx.Catch(source, errorHandler);

        // Errors with a TimeoutException when no value comes within dueTime of game time.
        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Timeout(source, dueTime, FrameScheduler.Instance);

        // OnApplicationFocus / OnApplicationPause as the engine sends them.
        public static IObservable<bool> EveryApplicationFocus() => ApplicationEvents.Current.focus;

        public static IObservable<bool> EveryApplicationPause() => ApplicationEvents.Current.pause;
    }

    public static class ObservableExtensions
    {
        // Files that also import System get System.Reactive's Subscribe (it needs no default arguments, so it wins
        // overload resolution); files importing only UniRx get this one.
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError = null, Action onCompleted = null)
            => System.ObservableExtensions.Subscribe(source, onNext, onError ?? (e => ExceptionDispatchInfo.Capture(e).Throw()), onCompleted ?? (() => { }));
    }
}
