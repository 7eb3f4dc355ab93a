using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvania.Profiles
{
    /// <summary>
    /// The plain profile: an Id (a new one per profile), a nickname and its metadata entries.
    /// </summary>
    [Serializable]
    public class Profile : IProfile
    {
        [SerializeField] private string id = Guid.NewGuid().ToString();
        [SerializeField] private string nickname;
        [SerializeReference] private List<IProfileMetadata> metadata = new List<IProfileMetadata>();

        public Profile()
        {
        }

        /// <summary>
        /// A profile known by its Id already (its save found again).
        /// </summary>
        public Profile(string id)
        {
            this.id = id;
        }

        public string Id => id;

        public string Nickname
        {
            get => nickname;
            set => nickname = value;
        }

        public List<IProfileMetadata> Metadata => metadata;

        public bool Equals(IProfile other) => other != null && other.Id == Id;

        public override bool Equals(object obj) => Equals(obj as IProfile);

        public override int GetHashCode() => Id.GetHashCode();

        public override string ToString() => nickname + "[" + id + "]";
    }
}
