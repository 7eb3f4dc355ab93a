namespace VALROVIA.GeometryBoard
{
    /// <summary>
    /// What the board shows: bare pegs, or a map the stickers stand on.
    /// </summary>
    public enum MapMode
    {
        Board,
        Map
    }
}
