namespace VALROVIA.WordProblem
{
    /// <summary>
    /// What a bracket spans: whole tiles of the line it compares with, or fraction parts of them.
    /// </summary>
    public enum AlignTileMode
    {
        Tile,
        Fraction
    }
}
