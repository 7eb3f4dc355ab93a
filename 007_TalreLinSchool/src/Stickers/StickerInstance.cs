/*
 * Holds one owned sticker copy as plain data: the asset reference is marked NonSerialized and its
 * property JsonIgnore, so the name, the copy index and the component list are what remain to be
 * written. Equality and the hash rest only on those fields, so two copies read back separately can
 * compare equal without the asset being attached.
 */
namespace TalreLin.School.Stickers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;
    using UnityEngine;

    /// <summary>
    /// One owned copy of a sticker: the sticker is saved by name (the asset itself is found again
    /// by name on load), with the copy's index and its instance components.
    /// </summary>
    [Serializable]
    public class StickerInstance : IEquatable<StickerInstance>
    {
        [NonSerialized]
        private Sticker sticker;

        [SerializeField]
        private string stickerName;

        [SerializeField]
        private int index;

        [SerializeField]
        private List<StickerInstanceComponent> components = new List<StickerInstanceComponent>();

        [JsonIgnore]
        public Sticker Sticker { get => sticker; set => sticker = value; }

        [JsonIgnore]
        public string StickerName { get => stickerName; }

        /// <summary>
        /// Leaves the name null, the index 0 and the component list empty, with no Sticker attached
        /// until one is set.
        /// </summary>
        public StickerInstance()
        {
        }

        public StickerInstance(Sticker sticker, int index)
        {
            this.sticker = sticker;
            // The name is copied now because the asset field itself is not kept when the copy is
            // saved.
            this.stickerName = sticker.name;
            this.index = index;
        }

        public void AddComponent(StickerInstanceComponent component)
        {
            components.Add(component);
        }

        public T GetComponent<T>() where T : StickerInstanceComponent
        {
            // Returns the first component of type T or of a subclass, or null when none was added.
            return components.OfType<T>().FirstOrDefault();
        }

        public bool Equals(StickerInstance other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Components are compared in order with their own Equals; StickerInstanceComponent
            // overrides none, so unless a subclass does, two distinct component objects never
            // match.
            return stickerName == other.stickerName && index == other.index && components.SequenceEqual(other.components);
        }

        public override bool Equals(object obj)
        {
            return obj is StickerInstance instance && Equals(instance);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Components are left out of the hash, which stays consistent with Equals because
                // equal copies share name and index; for example, a name hash of 10 and index 3
                // give 3970 ^ 3 = 3969.
                return ((stickerName != null ? stickerName.GetHashCode() : 0) * 397) ^ index;
            }
        }
    }
}
