/*
 * Loads a background thumbnail sprite from Resources on demand and gives each sticker instance a
 * component that records a list of desktop indexes. BackgroundThumbnail returns a sprite only
 * between LoadResources and UnloadResources. It returns null before loading, after unloading, or
 * when nothing is found at the configured path. The nested Instance compares by its ordered index
 * list and hashes the same way.
 */
using TalreLin.School.Utilities.ResourceAsset;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Utilities;
using UnityEngine;
using VALROVIA.Entities;

namespace TalreLin.School.Stickers.Components
{
    public class StickerDesktopBackground : StickerComponent, IStickerResourceLoader, IStickerInstanceComponentProvider
    {
        public const string DefaultTag = "Background";

        [SerializeField]
        private string backgroundThumbnailResource;
        SpriteResourceAsset backgroundThumbnail;

        public Sprite BackgroundThumbnail
        {
            get
            {
                // Unity's overloaded null check covers both a never-loaded and a destroyed asset.
                if (!backgroundThumbnail)
                    return null;
                return backgroundThumbnail.Asset;
            }
        }

        #region IStickerResourceLoader
        public void LoadResources()
        {
            backgroundThumbnail = Resources.Load<SpriteResourceAsset>(backgroundThumbnailResource);
        }

        public void UnloadResources()
        {
            if (backgroundThumbnail)
            {
                // After the asset is unloaded, the field is reset to null so BackgroundThumbnail
                // returns null and a later LoadResources loads it again.
                Resources.UnloadAsset(backgroundThumbnail);
                backgroundThumbnail.Unload();
                backgroundThumbnail = null;
            }
        }
        #endregion

        #region IStickerInstanceComponentProvider
        public IEnumerable<StickerInstanceComponent> GetStickerInstanceComponents()
        {
            // Each call yields a new Instance whose index list starts empty.
            yield return new Instance();
        }
        #endregion

        [Serializable]
        public new class Instance : StickerInstanceComponent,
            IEquatable<Instance>
        {
            [SerializeField]
            private List<int> desktopIndexes = null;
            [JsonIgnore]
            public List<int> DesktopIndexes
            {
                // Created lazily, so callers never see null even when the serialized field is
                // null. JsonIgnore keeps Json.NET from writing this property.
                get { return desktopIndexes ?? (desktopIndexes = new List<int>()); }
            }

            /// <summary>
            /// Lets "if (instance)" act as a plain reference null check.
            /// </summary>
            public static implicit operator bool(Instance me)
            {
                return !ReferenceEquals(me, null);
            }

            public bool Equals(Instance other)
            {
                if (ReferenceEquals(other, null))
                    return false;
                if (ReferenceEquals(this, other))
                    return true;
                // Order matters: indexes [1, 2] do not equal [2, 1].
                return DesktopIndexes.SequenceEqual(other.DesktopIndexes);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(obj, null))
                    return false;
                if (ReferenceEquals(this, obj))
                    return true;
                // Requiring the exact runtime type means a subclass instance never equals a plain
                // Instance through this overload.
                if (obj.GetType() != GetType())
                    return false;
                return Equals((Instance)obj);
            }

            public override int GetHashCode()
            {
                // Hashes the indexes in order, as Equals compares them.
                return DesktopIndexes.SequenceHashCode();
            }
        }
    }
}
