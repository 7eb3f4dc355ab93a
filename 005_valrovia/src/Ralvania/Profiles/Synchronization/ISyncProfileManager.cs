using System;

namespace Ralvania.Profiles.Synchronization
{
    /// <summary>
    /// A profile manager whose changes are kept (and synchronized): Update saves a local edit and
    /// raises onUpdated; SynchronizedUpdate saves an edit that is already synchronized, without
    /// raising onUpdated again.
    /// </summary>
    public interface ISyncProfileManager : IProfileManager
    {
        event Action<IProfile> onSelected;

        void Update(IProfile profile);

        void SynchronizedUpdate(IProfile profile);
    }
}
