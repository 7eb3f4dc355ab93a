namespace VALROVIA.WordProblem
{
    /// <summary>
    /// A brace over or under the tiles it totals; it opens toward the line it compares with.
    /// </summary>
    public class ValueBracket : ValueTileBase
    {
        public LinkTileSide CompareSide { get; private set; } = LinkTileSide.Bottom;

        /// <summary>
        /// Takes the compared side (Top, Bottom) or the side the bracket was dropped on: dropped with its bottom on a tile
        /// (above it) it compares downward, with its top on a tile (below it) upward.
        /// </summary>
        public void SetCompareSide(LinkTileSide side)
        {
            switch (side)
            {
                case LinkTileSide.TopLeft:
                case LinkTileSide.TopRight:
                    CompareSide = LinkTileSide.Top;
                    break;
                case LinkTileSide.BottomLeft:
                case LinkTileSide.BottomRight:
                    CompareSide = LinkTileSide.Bottom;
                    break;
                default:
                    CompareSide = side;
                    break;
            }
        }
    }
}
