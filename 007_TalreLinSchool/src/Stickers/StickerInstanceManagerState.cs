/*
 * Holds a serializable list of sticker instances and gives it value equality: two states are equal
 * when their lists hold equal elements in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Utilities;
using Newtonsoft.Json;
using UnityEngine;

namespace TalreLin.School.Stickers
{
    [Serializable]
    public class StickerInstanceManagerState : IEquatable<StickerInstanceManagerState>
    {
        [SerializeField]
        private List<StickerInstance> instances; 
        
        /// <summary>
        /// Newtonsoft skips this property; the private field is what Unity's serializer stores.
        /// </summary>
        [JsonIgnore]
        public List<StickerInstance> Instances { get => instances; set => instances = value; }

        public StickerInstanceManagerState() 
        {
            instances = new List<StickerInstance>();
        }
        
        public StickerInstanceManagerState(IEnumerable<StickerInstance> instances) 
        {
            // Copies the sequence, so later changes to the source do not affect this state.
            this.instances = instances.ToList();
        }

        public bool Equals(StickerInstanceManagerState? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Order matters: lists [A, B] and [B, A] are not equal.
            return instances.SequenceEqual(other.instances);
        }

        public override bool Equals(object? obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // Exact type match, so a subclass instance never equals a base instance.
            if (obj.GetType() != GetType()) { return false; }
            return Equals((StickerInstanceManagerState)obj);
        }

        public override int GetHashCode()
        {
            return instances.SequenceHashCode();
        }
    }
}
