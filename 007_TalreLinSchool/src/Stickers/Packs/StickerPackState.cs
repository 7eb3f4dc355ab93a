/*
 * Serializable value holding a sticker pack's name and two flags; equality and hashing both use
 * all three fields, so equal states hash alike.
 */
using System;
using UnityEngine;

namespace TalreLin.School.Stickers.Packs
{
    [Serializable]
    public struct StickerPackState : IEquatable<StickerPackState>
    {
        public string name;
        public bool glimpsed;
        public bool recollected;

        public bool Equals(StickerPackState other)
        {
            return name == other.name && glimpsed == other.glimpsed && recollected == other.recollected;
        }

        public override bool Equals(object obj)
        {
            // Null or any other type returns false.
            return obj is StickerPackState && Equals((StickerPackState) obj);
        }

        public override int GetHashCode()
        {
            unchecked {
                // A null name hashes as 0; unchecked lets the 397 multiplications wrap on
                // overflow.
                var hashCode = (name != null ? name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ glimpsed.GetHashCode();
                hashCode = (hashCode * 397) ^ recollected.GetHashCode();
                return hashCode;
            }
        }
    }
}
