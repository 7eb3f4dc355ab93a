namespace TalreLin.School.Activities.Time_Sandbox
{
    /// <summary>
    /// The part of the clock a view shows.
    /// </summary>
    public enum TimeFragmentType
    {
        Hour,
        Minute,
        Second,
        Day,
        Month,
        Year
    }
}
