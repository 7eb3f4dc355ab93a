/*
 * Serializable snapshot of each sticker pack's saved flags, one StickerPackState per pack, which
 * StickerPackManager writes to and reads from profile storage. Two snapshots are equal only when
 * their pack entries match in the same order.
 */
namespace TalreLin.School.Stickers.Packs
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TalreLin.School.Utilities;
    using UnityEngine;

    [Serializable]
    public class StickerPackManagerState : IEquatable<StickerPackManagerState>
    {
        [SerializeField]
        private List<StickerPackState> packs;

        [JsonIgnore]
        public List<StickerPackState> Packs
        {
            get
            {
                // Creates and keeps an empty list when the field is null, so callers can add
                // entries right away.
                return this.packs = this.packs ?? new List<StickerPackState>();
            }
        }

        [JsonIgnore]
        public int Progression
        {
            get
            {
                // Number of packs marked recollected; e.g. three entries with two recollected give
                // 2.
                return this.Packs.Count(state => state.recollected);
            } 
        }

        public bool Equals(StickerPackManagerState other)
        {
            return this.Packs.SequenceEqual(other.Packs);
        }

        public override bool Equals(object obj)
        {
            return obj is StickerPackManagerState state && Equals(state);
        }

        public override int GetHashCode()
        {
            // Hashes the packs in order, as Equals compares them, so equal states hash alike.
            return Packs.SequenceHashCode();
        }
    }
}
