namespace TalreLin.School.Stickers.Components
{
    using VALROVIA.Entities;

    /// <summary>
    /// Base type of the components a Sticker is made of.
    /// </summary>
    public class StickerComponent : ScriptableEntityComponent
    {
    }
}
