/*
 * Lets a list of stickers assigned in the editor be walked with foreach or LINQ as one sequence.
 */
namespace TalreLin.School.Stickers
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// An asset listing stickers that are registered together.
    /// </summary>
    public class StickerBundle : ScriptableObject, IEnumerable<Sticker>
    {
        [SerializeField]
        private List<Sticker> stickers;

        public IEnumerator<Sticker> GetEnumerator()
        {
            // A list left null is replaced by an empty one here, so enumerating yields nothing
            // instead of throwing.
            return (stickers ?? (stickers = new List<Sticker>())).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
