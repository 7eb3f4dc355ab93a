namespace TalreLin.School.Activities.Calligraphy_Quiz.Scripts
{
    /// <summary>
    /// A card's guide: the digit traced over a full line, over a dotted line, or written freehand with no guide.
    /// </summary>
    public enum LineType
    {
        Full,
        Dot,
        Hidden
    }
}
