namespace VALROVIA.NumberLine
{
    /// <summary>
    /// Sandbox creates a jump's point at once; Quiz asks for its value on the keypad first.
    /// </summary>
    public enum NumberLineGameMode
    {
        Sandbox,
        Quiz,
    }
}
