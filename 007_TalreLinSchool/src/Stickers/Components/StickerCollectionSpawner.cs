/*
 * Fills a sticker's StickerCollection with the other stickers that carry every configured tag,
 * ordered by name and placed on a grid. The collection is emptied again when this component is
 * disabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using VALROVIA.Entities;

namespace TalreLin.School.Stickers.Components
{
    public class StickerCollectionSpawner : StickerComponent, IStickerInitializer
    {
        [SerializeField]
        private List<string> tags = null;

        [SerializeField]
        private int columns;

        [SerializeField]
        private Vector2 increment;

        [SerializeField]
        private Vector2 offset;

        private Sticker sticker;

        public void Initialize(Sticker sticker, IEnumerable<Sticker> others)
        {
            this.sticker = sticker;

            var collection = sticker.GetComponent<StickerCollection>();
            // A candidate passes when its tags intersected with the configured tags give as many
            // entries as the configured list holds. An empty tag list therefore accepts every
            // sticker.
            var candidates = others
                .Where(o => o.Tags.Intersect(tags).Count() == tags.Count)
                .OrderBy(i => i.name);
            // Clearing first keeps repeated Initialize calls from stacking earlier candidates.
            collection.Clear();
            var idx = 0;
            foreach (var candidate in candidates)
            {
                // Fills the grid row by row, so columns must be positive or the modulo throws
                // DivideByZeroException. With columns = 3 and idx = 4, x = 1 and y = 1, giving
                // (offset.x + increment.x, offset.y - increment.y), with rows going downward.
                var x = idx % columns;
                var y = idx / columns;
                collection.Add(candidate, new Vector2(offset.x + increment.x * x, offset.y - increment.y * y));
                ++idx;
            }
        }

        private void OnDisable()
        {
            if (sticker)
                sticker.GetComponent<StickerCollection>().Clear();
        }
    }
}
