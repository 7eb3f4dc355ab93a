using System;
using System.Collections.Generic;

namespace VALROVIA.NumberLine
{
    /// <summary>
    /// The actions in progress that a cancel undoes.
    /// </summary>
    public interface ICancelableManager
    {
        List<ICancelable> CurrentCancelables { get; }

        event Action onCancel;

        void AddCancelable(ICancelable _cancelable);
        void RemoveCancelable(ICancelable _cancelable);
        void Cancel();
    }
}
