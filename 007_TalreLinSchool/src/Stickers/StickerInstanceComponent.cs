namespace TalreLin.School.Stickers
{
    using System;

    /// <summary>
    /// Per-instance data a sticker component gives each owned copy of the sticker (saved with it).
    /// </summary>
    [Serializable]
    public class StickerInstanceComponent
    {
    }
}
