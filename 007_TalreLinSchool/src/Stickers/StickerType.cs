/*
 * Serializable sticker kinds Sticker, Collection, App and Background, valued 0 to 3.
 */
using System;

namespace TalreLin.School.Stickers 
{
    [Serializable]
    public enum StickerType
    {
        Sticker, Collection, App, Background
    }    

}
