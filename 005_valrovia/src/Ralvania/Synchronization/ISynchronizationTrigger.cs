using System;

namespace Ralvania.Synchronization
{
    /// <summary>
    /// Starts synchronizations of the synchronizer it is given; the synchronizer hands itself over
    /// once it is ready and disposes the trigger with itself.
    /// </summary>
    public interface ISynchronizationTrigger : IDisposable
    {
        void Initialize(object synchronizer);
    }
}
