using System.Globalization;

namespace TalreLin.NumericalInput.Inputs
{
    /// <summary>
    /// The keypad of whole numbers (uint), the value type the activities ask for.
    /// </summary>
    public class UIntNumericalTextInput : NumericalTextInputBase<uint>
    {
        protected override uint Parse(string digits)
        {
            return uint.Parse(digits, CultureInfo.InvariantCulture);
        }
    }
}
