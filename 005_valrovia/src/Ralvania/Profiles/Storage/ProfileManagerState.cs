using System;
using System.Collections.Generic;

namespace Ralvania.Profiles.Storage
{
    /// <summary>
    /// What the profile manager keeps in the app storage: the profiles and the Id of the current one.
    /// </summary>
    [Serializable]
    public class ProfileManagerState
    {
        public List<Profile> profiles = new List<Profile>();
        public string currentId;
    }
}
