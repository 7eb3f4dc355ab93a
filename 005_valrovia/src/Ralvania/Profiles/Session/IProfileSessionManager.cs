using System.Collections.Generic;

namespace Ralvania.Profiles.Session
{
    /// <summary>
    /// Holds the session of each profile.
    /// </summary>
    public interface IProfileSessionManager
    {
        IEnumerable<IProfileSession> Sessions { get; }

        IProfileSession Create(IProfile profile);

        void Remove(IProfile profile);
    }
}
