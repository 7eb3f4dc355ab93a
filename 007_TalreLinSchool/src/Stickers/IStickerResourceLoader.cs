/*
 * Entity component with paired calls to load and unload its resources.
 */
using VALROVIA.Entities;

namespace TalreLin.School.Stickers 
{
    public interface IStickerResourceLoader : IEntityComponent
    {
        void LoadResources();
        void UnloadResources();
    }    
}
