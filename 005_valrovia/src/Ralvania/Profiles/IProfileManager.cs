using System;
using System.Collections.Generic;

namespace Ralvania.Profiles
{
    /// <summary>
    /// The player profiles; Current is the profile in use, null while none is chosen.
    /// </summary>
    public interface IProfileManager : IEnumerable<IProfile>
    {
        IProfile Current { get; }

        event Action<IProfile> onAdded;
        event Action<IProfile> onRemoved;
        event Action<IProfile> onUpdated;
    }
}
