/*
 * Keeps a sticker's list of contained stickers, each with a 2D position, plus two sprite assets
 * loaded from Resources for its open and expanded looks. Add, SetPosition, Contains and Remove all
 * rely on a linear search by sticker reference, and the mutators throw ArgumentException when the
 * sticker is already present or missing. Both sprites are null until LoadResources runs and again
 * after UnloadResources. Each call to GetStickerInstanceComponents hands out one fresh Instance
 * whose only state is a complete flag.
 */
namespace TalreLin.School.Stickers.Components
{
    using Utilities;
    using ResourceAsset = TalreLin.School.Utilities.ResourceAsset;
    using System.Collections.Generic;
    using UnityEngine;
    using System;
    using Newtonsoft.Json;

    public class StickerCollection : StickerComponent, IStickerResourceLoader, IStickerInstanceComponentProvider
    {
        [SerializeField]
        private bool autoSpan;

        [SerializeField]
        private List<Item> items;

        [SerializeField]
        private string collectionOpenResource;

        [SerializeField]
        private string collectionExpandedResource;

        private ResourceAsset.SpriteResourceAsset collectionOpenSprite;
        private ResourceAsset.SpriteResourceAsset collectionExpandedSprite;

        /************************************************************************/

        public Sprite CollectionOpenSprite
        {
            get
            {
                // The Unity object truth test is false before loading, after unloading, or when
                // the resource path matched nothing, so null is returned then.
                if(!this.collectionOpenSprite)
                    return null;

                return this.collectionOpenSprite.Asset;
            }
        }

        public Sprite CollectionExpandedSprite
        {
            get
            {
                if(!this.collectionExpandedSprite)
                    return null;

                return this.collectionExpandedSprite.Asset;
            }
        }

        public bool AutoSpan
        {
            get
            {
                return this.autoSpan;
            }
        }

        public List<Item> Items
        {
            get
            {
                // Serialized data can leave the list null; creating it here lets every member
                // below use Items without a null check.
                if (this.items == null)
                {
                    this.items = new List<Item>();
                }

                return this.items;
            }
        }

        /************************************************************************/
        
        public void LoadResources()
        {
            // The two sprites load independently, so a missing path leaves only that one sprite
            // null.
            this.collectionOpenSprite = Resources.Load<ResourceAsset.SpriteResourceAsset>(this.collectionOpenResource);
            this.collectionExpandedSprite = Resources.Load<ResourceAsset.SpriteResourceAsset>(this.collectionExpandedResource);
        }

        public void UnloadResources()
        {
            // Each sprite is unloaded from Resources, asked to unload itself, then nulled, so a
            // second call does nothing.
            if (this.collectionOpenSprite)
            {
                Resources.UnloadAsset(this.collectionOpenSprite);
                this.collectionOpenSprite.Unload();
                this.collectionOpenSprite = null;
            }

            if (this.collectionExpandedSprite)
            {
                Resources.UnloadAsset(this.collectionExpandedSprite);
                this.collectionExpandedSprite.Unload();
                this.collectionExpandedSprite = null;
            }
        }

        /************************************************************************/

        public void Add(Sticker sticker, Vector2 position)
        {
            // Duplicates are refused, so each sticker appears at most once and GetItem's first
            // match is the only one.
            if (this.Contains(sticker))
                throw new ArgumentException("Sticker " + sticker.name + " is already in the collection");

            this.Items.Add(new Item()
            {
                sticker = sticker,
                position = position,
            });
        }

        public void SetPosition(Sticker sticker, Vector2 position)
        {
            Item item = this.GetItem(sticker);

            if(!item)
                throw new ArgumentException("Sticker " + sticker.name + " is not contained");

            // Item is a class, so this changes the entry stored in the list directly.
            item.position = position;
        }

        public bool Contains(Sticker sticker)
        {
            // The found Item, or null, becomes a bool through Item's implicit conversion.
            return this.GetItem(sticker);
        }

        public void Remove(Sticker sticker)
        {
            if (!this.Contains(sticker))
                throw new ArgumentException("Sticker " + sticker.name + " is not in the collection");

            // The check above guarantees at least one match; RemoveAll would also drop any further
            // entries for the same sticker.
            this.Items.RemoveAll(item => item.sticker == sticker);
        }

        public void Clear()
        {
            this.Items.Clear();
        }

        private Item GetItem(Sticker sticker)
        {
            // Compares stickers with ==; with no match Find returns null, which callers test
            // through Item's bool conversion.
            return this.Items.Find(item => item.sticker == sticker);
        }

        public IEnumerable<StickerInstanceComponent> GetStickerInstanceComponents()
        {
            // A new Instance on every call, so each caller gets its own complete flag, starting
            // false.
            yield return new Instance();
        }

        [Serializable]
        public class Instance : StickerInstanceComponent, IEquatable<Instance>
        {
            [SerializeField]
            private bool complete;

            /************************************************************************/

            public static implicit operator bool (Instance me)
            {
                // Instance defines no == overload, so this is a plain reference null check and
                // does not call itself.
                return me != null;
            }


            [JsonIgnore]
            public bool Complete
            {
                get
                {
                    return this.complete;
                }
                set
                {
                    this.complete = value;
                }
            }

            /************************************************************************/

            public bool Equals(Instance other)
            {
                if (other == null)
                    return false;

                if (ReferenceEquals(this, other))
                    return true;

                // Equality depends only on the complete flag: two separate instances that are both
                // incomplete compare equal.
                return this.complete == other.complete;
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;

                if (ReferenceEquals(this, obj))
                    return true;

                // Requires the exact same runtime type, so an instance of a derived type never
                // equals a plain Instance.
                if (obj.GetType() != this.GetType())
                    return false;

                return Equals((Instance)obj);
            }

            public override int GetHashCode()
            {
                // Hashes the same flag that Equals compares, so equal instances hash alike.
                return this.complete.GetHashCode();
            }
        }

        [Serializable]
        public class Item
        {
            public Sticker      sticker;
            public Vector2      position;

            /// <summary>
            /// Lets an Item be tested like a Unity object, as Contains and SetPosition do with
            /// GetItem's result.
            /// </summary>
            public static implicit operator bool (Item me)
            {
                return me != null;
            }
        }
    }
}
