/*
 * Keeps a list of reward stickers and a list of reward tags. Both lists are created lazily, so
 * Stickers and StickerTags never return null. The add methods throw ArgumentException for an entry
 * already present, and the remove methods throw for one that is absent. FormerlySerializedAs lets
 * data saved under the old field names load into the current fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using VALROVIA.Entities;

namespace TalreLin.School.Stickers.Components
{
    public class StickerReward : StickerComponent
    {
        [SerializeField]
        [FormerlySerializedAs("rewards")]
        private List<Sticker> stickers;
        public List<Sticker> Stickers
        {
            get { return stickers ?? (stickers = new List<Sticker>()); }
        }

        [SerializeField]
        [FormerlySerializedAs("rewardTags")]
        private List<string> stickerTags;
        public List<string> StickerTags
        {
            get { return stickerTags ?? (stickerTags = new List<string>()); }
        }


        /// <summary>
        /// Membership uses List.Contains with the default equality, so the same sticker cannot be
        /// added twice through this method.
        /// </summary>
        public void AddSticker(Sticker sticker)
        {
            if (ContainsSticker(sticker))
                throw new ArgumentException("Sticker " + sticker.name + " is already contained");
            Stickers.Add(sticker);
        }

        public void RemoveSticker(Sticker sticker)
        {
            if (!ContainsSticker(sticker))
                throw new ArgumentException("Sticker " + sticker.name + " is not contained");
            // List.Remove deletes only the first match, which is the only one when entries came in
            // through AddSticker.
            Stickers.Remove(sticker);
        }

        public bool ContainsSticker(Sticker sticker)
        {
            return Stickers.Contains(sticker);
        }


        public void AddStickerTag(string tag)
        {
            // Tags compare by ordinal string equality, so "Animal" and "animal" count as different
            // tags.
            if (ContainsStickerTag(tag))
                throw new ArgumentException("Tag " + tag + " is already contained");
            StickerTags.Add(tag);
        }

        public void RemoveStickerTag(string tag)
        {
            if (!ContainsStickerTag(tag))
                throw new ArgumentException("Tag " + tag + " is not contained");
            StickerTags.Remove(tag);
        }

        public bool ContainsStickerTag(string tag)
        {
            return StickerTags.Contains(tag);
        }
    }
}
