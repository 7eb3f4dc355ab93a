namespace TalreLin.School.Stickers
{
    using System.Collections.Generic;
    using UnityEngine;
    using VALROVIA.Entities;
    using Components;

    /// <summary>
    /// A sticker asset: its name identifies it, its tags group it for random picks, and its
    /// components give its kind (collection, reward, background...).
    /// </summary>
    public class Sticker : ScriptableEntity<StickerComponent>
    {
        [SerializeField]
        private List<string> tags;

        public List<string> Tags
        {
            get { return tags ?? (tags = new List<string>()); }
        }

        /// <summary>
        /// Releases what the sticker's resource loading components hold.
        /// </summary>
        public void UnloadResources()
        {
            foreach (var resourceLoader in GetComponents<IStickerResourceLoader>())
            {
                resourceLoader.UnloadResources();
            }
        }
    }
}
