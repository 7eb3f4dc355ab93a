namespace VALROVIA.Dice
{
    /// <summary>
    /// What a tap on a die does: roll it (the default) or remove it.
    /// </summary>
    public enum DiceStatus
    {
        Roll,
        Edit
    }
}
