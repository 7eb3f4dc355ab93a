namespace Humanizer
{
    /// <summary>
    /// define the way to show the quantity of a specific digit, ex: "3.Words.hundreds", "3.Numbers.hundreds"
    /// </summary>
    public enum ShowDigitQuantityAs
    {
        /// <summary>
        /// Show the quantity in words
        /// </summary>
        Words,
        /// <summary>
        /// Show the quantity in Numbers
        /// </summary>
        Numbers
        
    }
}
