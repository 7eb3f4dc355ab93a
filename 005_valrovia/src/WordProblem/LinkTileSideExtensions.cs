namespace VALROVIA.WordProblem
{
    public static class LinkTileSideExtensions
    {
        /// <summary>
        /// The side the other tile links with: left and right swap, top and bottom swap.
        /// </summary>
        public static LinkTileSide Invert(this LinkTileSide side)
        {
            switch (side)
            {
                case LinkTileSide.Left: return LinkTileSide.Right;
                case LinkTileSide.Right: return LinkTileSide.Left;
                case LinkTileSide.Top: return LinkTileSide.Bottom;
                case LinkTileSide.Bottom: return LinkTileSide.Top;
                case LinkTileSide.TopLeft: return LinkTileSide.BottomLeft;
                case LinkTileSide.TopRight: return LinkTileSide.BottomRight;
                case LinkTileSide.BottomLeft: return LinkTileSide.TopLeft;
                default: return LinkTileSide.TopRight;
            }
        }
    }
}
