using System;
using UnityEngine;

namespace VALROVIA.WordProblem
{
    /// <summary>
    /// A value bar: it can be resized, coloured, cut into equal parts (with a bracket over one part) and thrown away.
    /// </summary>
    public class ValueTile : ValueTileBase
    {
        private ValueBracket fractionBracket;

        public event Action<ValueTile> onInitFractionBracket;

        public void Resize(float width, Vector2 pos, int multiplicator)
        {
            Place(pos, width);
            ModelVar.Multiplicator = Mathf.Max(1, multiplicator);
        }

        public void SetColor(Color color)
        {
            ApplyColor(color);
            RaiseColorChange();
        }

        /// <summary>
        /// Cuts the tile into equal parts; the first cut asks for the bracket that marks one part.
        /// </summary>
        public void SetMultiplicator(int multiplicator)
        {
            ModelVar.Multiplicator = Mathf.Max(1, multiplicator);
            Refresh();
            if (ModelVar.Multiplicator > 1 && fractionBracket == null)
                onInitFractionBracket?.Invoke(this);
        }

        public void SetupFractionBracket(ValueBracket bracket)
        {
            fractionBracket = bracket;
        }

        public void Trash()
        {
            RemoveLinkedTile(LinkTileSide.Left);
            RemoveLinkedTile(LinkTileSide.Right);
            if (CurrentGroup != null) CurrentGroup.RemoveTile(this);
            if (fractionBracket != null) Destroy(fractionBracket.gameObject);
            Destroy(gameObject);
        }
    }
}
