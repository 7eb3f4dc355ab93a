/*
 * Holds a sticker's serialized app resource name, external flag and thumbnail path, and loads the
 * thumbnail sprite asset from Resources on demand. LoadResources must run before AppThumnbnail can
 * return a sprite, and UnloadResources releases the asset and makes the getter return null again.
 */
namespace TalreLin.School.Stickers.Components
{
    using Utilities;
    using ResourceAsset = TalreLin.School.Utilities.ResourceAsset;
    using UnityEngine;

    public class StickerAppLauncher : StickerComponent, IStickerResourceLoader
    {
        [SerializeField]
        private string appResource;

        [SerializeField]
        private bool appExternal;

        [SerializeField]
        private string appThumbnailResource;

        private ResourceAsset.SpriteResourceAsset appThumnbnail;

        /************************************************************************/

        public Sprite AppThumnbnail
        {
            get
            {
                // Unity's object truth test fails both before loading and when Resources.Load
                // found nothing at the path, so the getter yields null instead of throwing.
                if (!this.appThumnbnail)
                    return null;

                return this.appThumnbnail.Asset;
            }
        }

        public string AppResource
        {
            get
            {
                return this.appResource;
            }
        }

        public bool AppExternal
        {
            get
            {
                return this.appExternal;
            }
        }

        /************************************************************************/

        public void LoadResources()
        {
            this.appThumnbnail = Resources.Load<ResourceAsset.SpriteResourceAsset>(this.appThumbnailResource);
        }

        public void UnloadResources()
        {
            if (this.appThumnbnail)
            {
                Resources.UnloadAsset(this.appThumnbnail);
                this.appThumnbnail.Unload();
                // Clearing the field makes a second UnloadResources call do nothing.
                this.appThumnbnail = null;
            }
        }
    }
}
