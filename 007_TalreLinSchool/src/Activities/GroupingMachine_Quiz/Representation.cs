namespace TalreLin.School.Activities.GroupingMachine_Quiz
{
    /// <summary>What the quantities of a grouping machine question are made of.</summary>
    public enum Representation
    {
        Apples,
        Nooms,
        PlaceValueCubes
    }
}
