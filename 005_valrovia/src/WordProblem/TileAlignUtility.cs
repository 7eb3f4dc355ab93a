/*
 * Both public entry points feed one routine that walks the dropped-on tile's line from left to
 * right and splits each tile into slots: one per tile, or one per fraction part. It returns the
 * first and last covered slot indices, their outer x edges and the width between those edges.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VALROVIA.WordProblem
{
    /// <summary>
    /// Snaps a bracket over the tiles, or the fraction parts of the tiles, of the line of the tile it is dropped on: those
    /// it covers for more than half their width (the dropped-on tile's own when it covers none).
    /// </summary>
    public static class TileAlignUtility
    {
        public static void AlignToTiles(ValueBracket bracket, ValueTileBase tile, out int start, out int end, out float size,
            out float leftX, out float rightX)
        {
            Align(bracket, tile, false, out start, out end, out size, out leftX, out rightX);
        }

        public static void AlignToFraction(ValueBracket bracket, ValueTileBase tile, out int start, out int end, out float size,
            out float leftX, out float rightX)
        {
            Align(bracket, tile, true, out start, out end, out size, out leftX, out rightX);
        }

        private static void Align(ValueBracket bracket, ValueTileBase tile, bool fraction, out int start, out int end,
            out float size, out float leftX, out float rightX)
        {
            // A tile outside any group is treated as a line of its own.
            List<ValueTileBase> line = tile.CurrentGroup != null ? tile.CurrentGroup.GetLine(tile).list : new List<ValueTileBase> { tile };
            start = end = -1;
            leftX = rightX = 0;
            int own = 0;
            int index = 0;
            foreach (ValueTileBase t in line)
            {
                // A Multiplicator below 1 still counts as one part, so the width is never divided
                // by zero; a 120-wide tile with Multiplicator 3 gives three 40-wide slots.
                int parts = fraction ? Mathf.Max(1, t.ModelVar.Multiplicator) : 1;
                float width = t.SizeDelta.x / parts;
                // Slot index of the dropped-on tile's first slot, kept for the fallback below.
                if (t == tile) own = index;
                for (int i = 0; i < parts; i++, index++)
                {
                    float left = t.LeftPoint.x + width * i;
                    float overlap = Mathf.Min(bracket.RightPoint.x, left + width) - Mathf.Max(bracket.LeftPoint.x, left);
                    // Needs strictly more than half: covering exactly 20 of a 40-wide slot skips
                    // it, and a slot outside the bracket gives a negative overlap and is skipped
                    // too.
                    if (overlap <= width / 2) continue;
                    if (start < 0)
                    {
                        start = index;
                        leftX = left;
                    }
                    // end and rightX advance with each covered slot, so any uncovered slots
                    // between covered ones end up inside the span.
                    end = index;
                    rightX = left + width;
                }
            }

            // Nothing covered: fall back to the dropped-on tile's first slot, one FractionSize
            // wide in fraction mode.
            if (start < 0)
            {
                start = end = own;
                float width = fraction ? tile.FractionSize : tile.SizeDelta.x;
                leftX = tile.LeftPoint.x;
                rightX = leftX + width;
            }
            size = rightX - leftX;
        }
    }
}
