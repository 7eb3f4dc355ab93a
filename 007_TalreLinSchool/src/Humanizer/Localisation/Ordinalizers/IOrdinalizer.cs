namespace Humanizer.Localisation.Ordinalizers
{
    /// <summary>
    /// Defines methods to ordinalize numbers.
    /// </summary>
    public interface IOrdinalizer
    {
        /// <summary>
        /// Converts to string representation to its ordinal form.
        /// </summary>
        /// <param name="number">The number to ordinalize.</param>
        /// <param name="numberString">The string representation of the number</param>
        /// <returns>The ordinalized number.</returns>
        string Convert(int number, string numberString);

        /// <summary>
        /// Converts to string representation to its ordinal form.
        /// </summary>
        /// <param name="number">The number to ordinalize.</param>
        /// <param name="numberString">The string representation of the number</param>
        /// <param name="gender">Gender of the <paramref name="number"/></param>
        /// <returns>The ordinalized number.</returns>
        string Convert(int number, string numberString, GrammaticalGender gender);
    }
}
