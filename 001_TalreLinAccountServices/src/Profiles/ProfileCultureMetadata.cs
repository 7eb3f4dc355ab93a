using System;
using Ralvania.Profiles;

namespace TalreLin.AccountServices.Profiles
{
    /// <summary>
    /// The culture a profile plays in (its name, e.g. "fr-FR").
    /// </summary>
    [Serializable]
    public class ProfileCultureMetadata : IProfileMetadata
    {
        public string cultureName;

        public override bool Equals(object obj) => obj is ProfileCultureMetadata other && other.cultureName == cultureName;

        public override int GetHashCode() => cultureName?.GetHashCode() ?? 0;
    }
}
