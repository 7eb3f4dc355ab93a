using System.Collections.Generic;
using VALROVIA.WordProblem;

namespace TalreLin.WordProblem.WordProblemSolver
{
    /// <summary>
    /// What a bracket spans in the line it compares with: whole tiles from start to end, or fraction parts counted along
    /// the line. Its value is their sum, unknown while one of them is; given the total, it solves the one unknown tile.
    /// </summary>
    public class TileReference
    {
        private List<ValueTileBase> tiles = new List<ValueTileBase>();
        private int start;
        private int end;
        private AlignTileMode mode;

        public bool HasReference { get { return tiles.Count > 0; } }

        public void ApplyValue(List<ValueTileBase> line, int startIndex, int endIndex, AlignTileMode alignMode)
        {
            tiles = new List<ValueTileBase>(line);
            start = startIndex;
            end = endIndex;
            mode = alignMode;
        }

        public bool Contains(ValueTileBase tile)
        {
            int index = tiles.IndexOf(tile);
            return mode == AlignTileMode.Tile && index >= start && index <= end;
        }

        /// <summary>
        /// The value of the unknown whole tile that makes the spanned tiles add up to the total; null when another one is
        /// unknown too.
        /// </summary>
        public float? Solve(ValueTileBase unknown, float total)
        {
            float others = 0;
            for (int i = start; i <= end && i < tiles.Count; i++)
            {
                if (tiles[i] == unknown) continue;
                if (tiles[i].ModelVar.Value == null) return null;
                others += tiles[i].ModelVar.Value.Value;
            }
            return total - others;
        }

        public float? Value
        {
            get
            {
                float sum = 0;
                int part = 0;
                foreach (ValueTileBase tile in tiles)
                {
                    if (tile == null) return null;
                    int parts = mode == AlignTileMode.Fraction ? System.Math.Max(1, tile.ModelVar.Multiplicator) : 1;
                    for (int i = 0; i < parts; i++, part++)
                    {
                        if (part < start || part > end) continue;
                        float? value = tile.Result;
                        if (value == null) return null;
                        sum += value.Value / parts;
                    }
                }
                return sum;
            }
        }
    }
}
