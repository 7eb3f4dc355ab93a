using System;
using UnityEngine;

namespace TalreLin.School.Stickers.Views.Sticker
{
    /// <summary>
    /// Where an owned sticker lies in the sticker zone: its desktop page and its position on that page (saved with the
    /// sticker instance).
    /// </summary>
    [Serializable]
    public class StickerDesktopPlacement : StickerInstanceComponent
    {
        public int desktop;
        public Vector2 position;
    }
}
