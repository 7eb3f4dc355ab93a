namespace VALROVIA.WordProblem
{
    /// <summary>
    /// The side of a dragged tile that meets another tile: Left means its left edge meets the other's right edge, TopLeft
    /// that it sits above the other with their left edges (or a fraction part's edge) together.
    /// </summary>
    public enum LinkTileSide
    {
        Left,
        Right,
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
