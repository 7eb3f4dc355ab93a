// Replacement for Zenject: the factory interfaces and PlaceholderFactory (bound with DiContainer.BindFactory).
using System;

namespace Zenject
{
    public interface IFactory<TValue>
    {
        TValue Create();
    }

    public interface IFactory<TParam1, TValue>
    {
        TValue Create(TParam1 param);
    }

    public interface IFactory<TParam1, TParam2, TValue>
    {
        TValue Create(TParam1 param1, TParam2 param2);
    }

    public class PlaceholderFactory<TValue> : IFactory<TValue>
    {
        internal Func<TValue> Creator;

        public virtual TValue Create() =>
            Creator != null ? Creator() : throw new InvalidOperationException($"Zenject: {GetType()} was not made by a BindFactory binding");
    }
}
