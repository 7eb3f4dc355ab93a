/*
 * Disposable controller that is set up by passing it the StickerManager.
 */
namespace TalreLin.School.Stickers
{
    public interface IStickerController : System.IDisposable
    {
        void Initialize(StickerManager manager);
    }
}
