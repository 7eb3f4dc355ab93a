namespace TalreLin.School.Activities.SliceNumbers_Quiz.RodSystem
{
    /// <summary>
    /// The rod prefabs, by size (the digit: its length in rod units) and with or without tick marks (Trait).
    /// </summary>
    public enum RodPrefabNames
    {
        Rod1,
        Rod2,
        Rod3,
        Rod4,
        Rod5,
        Rod1Trait,
        Rod2Trait,
        Rod3Trait,
        Rod4Trait,
        Rod5Trait
    }
}
