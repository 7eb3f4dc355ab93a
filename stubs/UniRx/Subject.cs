// Replacement for UniRx: Subject<T> (each value given to the observers subscribed then), handing on to System.Reactive's.
using System;

namespace UniRx
{
    public sealed class Subject<T> : IObservable<T>
    {
        readonly System.Reactive.Subjects.Subject<T> subject = new System.Reactive.Subjects.Subject<T>();

        public void OnNext(T value) => subject.OnNext(value);

        public void OnCompleted() => subject.OnCompleted();

        public IDisposable Subscribe(IObserver<T> observer) => subject.Subscribe(observer);
    }
}
