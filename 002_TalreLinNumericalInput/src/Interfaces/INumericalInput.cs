using System;
using Cysharp.Threading.Tasks;
using TalreLin.NumericalInput.InputType;
using valrovia.ViewSystem;

namespace TalreLin.NumericalInput.Interfaces
{
    /// <summary>
    /// A shown or hidden input of a T value that answers requests with (canceled, value).
    /// </summary>
    public interface INumericalInput<T> : IView where T : IComparable<T>
    {
        NumericalInputType Type { get; }

        T Value { get; }

        UniTask<(bool canceled, T result)> Request(T correct);
    }
}
