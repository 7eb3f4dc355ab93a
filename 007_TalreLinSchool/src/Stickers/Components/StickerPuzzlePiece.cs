/*
 * Holds the Resources path of a puzzle piece icon, loads the sprite wrapper in LoadResources and
 * releases it in UnloadResources. Icon returns null before loading, after unloading, or when
 * nothing is found at the path. IconResource returns the path itself and loads nothing.
 */
using TalreLin.School.Utilities.ResourceAsset;
using UnityEngine;
using VALROVIA.Entities;

namespace TalreLin.School.Stickers.Components
{
    public class StickerPuzzlePiece : StickerComponent, IStickerResourceLoader
    {
        [SerializeField]
        private string iconResource;
        SpriteResourceAsset icon;

        public string IconResource
        {
            get { return iconResource; }
        }


        public Sprite Icon
        {
            get
            {
                if (!icon)
                    return null;
                return icon.Asset;
            }
        }

        #region IStickerResourceLoader
        public void LoadResources()
        {
            icon = Resources.Load<SpriteResourceAsset>(iconResource);
        }

        public void UnloadResources()
        {
            if (icon)
            {
                Resources.UnloadAsset(icon);
                icon.Unload();
                // Resetting to null makes Icon return null and lets a later LoadResources load the
                // icon again.
                icon = null;
            }
        }
        #endregion
    }
}
