using System;

namespace Ralvania.Synchronization
{
    /// <summary>
    /// Why the last synchronization ended Faulted, with the state it failed in.
    /// </summary>
    public class SynchronizationException : Exception
    {
        public SynchronizationState FailedState { get; }

        public SynchronizationException(SynchronizationState failedState, Exception innerException)
            : base($"synchronization failed while {failedState}: {innerException.Message}", innerException)
        {
            FailedState = failedState;
        }
    }
}
