namespace Humanizer
{
    /// <summary>
    /// Masculine is 0, so an unset gender reads as masculine.
    /// </summary>
    public enum GrammaticalGender
    {
        /// <summary>
        /// Male
        /// </summary>
        Masculine,

        /// <summary>
        /// Female
        /// </summary>
        Feminine,

        /// <summary>
        /// Neither masculine nor feminine
        /// </summary>
        Neuter
    }
}
