// Replacement for UniRx: AsyncSubject<T> (the last value, given to every observer once completed), handing on to System.Reactive's.
using System;
using System.Reactive.Subjects;

namespace UniRx
{
    public sealed class AsyncSubject<T> : ISubject<T>, IDisposable
    {
        readonly System.Reactive.Subjects.AsyncSubject<T> subject = new System.Reactive.Subjects.AsyncSubject<T>();

        public void OnNext(T value) => subject.OnNext(value);

        public void OnError(Exception error) => subject.OnError(error);

        public void OnCompleted() => subject.OnCompleted();

        public IDisposable Subscribe(IObserver<T> observer) => subject.Subscribe(observer);

        public void Dispose() => subject.Dispose();
    }
}
