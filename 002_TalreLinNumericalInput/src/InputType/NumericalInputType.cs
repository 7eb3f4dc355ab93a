namespace TalreLin.NumericalInput.InputType
{
    /// <summary>
    /// The kind of numerical input a caller asks the multiplexer for.
    /// </summary>
    public enum NumericalInputType
    {
        Keyboard
    }
}
