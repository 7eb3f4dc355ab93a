/*
 * Creates a view for a sticker instance, with the view passed by ref so the method can assign it,
 * and destroys that view.
 */
using UnityEngine;

namespace TalreLin.School.Stickers.Views.Sticker
{
    public interface IStickerViewComponentManager
    {
        void CreateStickerView(StickerInstance sticker, ref StickerView stickerView);        
        void DestroyStickerView(StickerInstance sticker, StickerView stickerView);
    }
}
