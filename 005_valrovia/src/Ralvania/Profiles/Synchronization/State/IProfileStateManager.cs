using System;
using Ralvania.Synchronization;

namespace Ralvania.Profiles.Synchronization.State
{
    /// <summary>
    /// A profile's saved state as a commit; subscribers get every new commit. SetState(null) clears it.
    /// </summary>
    public interface IProfileStateManager : IObservable<ICommit>
    {
        ICommit GetState();

        void SetState(ICommit state);
    }
}
