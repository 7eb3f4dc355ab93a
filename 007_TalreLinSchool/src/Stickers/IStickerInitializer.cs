/*
 * Entity component that initializes a sticker given the stickers that already exist.
 */
using System.Collections.Generic;
using VALROVIA.Entities;

namespace TalreLin.School.Stickers 
{
    public interface IStickerInitializer : IEntityComponent
    {
        void Initialize(Sticker sticker, IEnumerable<Sticker> existing);
    }    
}
