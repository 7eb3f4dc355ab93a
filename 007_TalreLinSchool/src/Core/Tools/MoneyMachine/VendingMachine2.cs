namespace TalreLin.School.Core.Tools.MoneyMachine
{
    /// <summary>
    /// The vending machine of the two-shelf scene: the same machine, selling from both its price
    /// outputs.
    /// </summary>
    public class VendingMachine2 : VendingMachine
    {
    }
}
