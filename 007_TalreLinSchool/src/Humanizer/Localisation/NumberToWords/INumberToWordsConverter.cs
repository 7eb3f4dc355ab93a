namespace Humanizer.Localisation.NumberToWords
{
    /// <summary>
    /// Cardinal overloads take long and ordinal ones int, while all four document the range 0 to
    /// 2,147,483,647. Each plain overload has a counterpart taking GrammaticalGender, so
    /// implementers supply four methods. Only the cardinal overloads document
    /// ArgumentOutOfRangeException for negative input.
    /// </summary>
    public interface INumberToWordsConverter
    {
        /// <summary>
        /// Converts a non-negative integer to its cardinal equivalent.
        /// </summary>
        /// <param name="number">A non-negative integer between 0 and 2,147,483,647.</param>
        /// <returns>The word representation of the specified integer.</returns>
        /// <exception cref="ArgumentOutOfRangeException">If number is negative.</exception>
        string Convert(long number);
        /// <summary>
        /// Converts a non-negative integer to its cardinal equivalent.
        /// </summary>
        /// <param name="number">A non-negative integer between 0 and 2,147,483,647.</param>
        /// <param name="gender">Gender of the <paramref name="number"/></param>
        /// <returns>The word representation of the specified integer.</returns>
        /// <exception cref="ArgumentOutOfRangeException">If number is negative.</exception>
        string Convert(long number, GrammaticalGender gender);

        /// <summary>
        /// Converts a non-negative integer to its ordinal equivalent.
        /// </summary>
        /// <param name="number">A non-negative integer between 0 and 2,147,483,647.</param>
        /// <returns>The word representation of the specified integer.</returns>
        string ConvertToOrdinal(int number);

        /// <summary>
        /// Converts a non-negative integer to its ordinal equivalent.
        /// </summary>
        /// <param name="number">A non-negative integer between 0 and 2,147,483,647.</param>
        /// <param name="gender">Gender of the <paramref name="number"/></param>
        /// <returns>The word representation of the specified integer.</returns>
        string ConvertToOrdinal(int number, GrammaticalGender gender);
    }
}
