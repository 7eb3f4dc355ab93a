using System;
using System.Collections.Generic;

namespace Ralvania.Profiles
{
    /// <summary>
    /// A player profile. Two profiles are equal when their Ids are; Metadata holds the per-profile
    /// settings entries (one entry per type).
    /// </summary>
    public interface IProfile : IEquatable<IProfile>
    {
        string Id { get; }

        List<IProfileMetadata> Metadata { get; }
    }
}
