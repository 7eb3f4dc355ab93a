namespace TalreLin.School.Activities.CardLine.Quiz
{
    /// <summary>
    /// A quiz config's verification mode: the bundle's own (AsIs), or one of CardVerificationMode's, in its order one
    /// further on.
    /// </summary>
    public enum CardVerificationModeOverride
    {
        AsIs,
        Never,
        WhenRight,
        Automatic,
        Always
    }
}
