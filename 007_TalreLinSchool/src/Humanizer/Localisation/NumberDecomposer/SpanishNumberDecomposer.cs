/*
 * Gives the base decomposer Spanish place names, singular for one and plural otherwise, so 213
 * with quantities as numbers reads "2 centenas + 1 decena + 3 unidades".
 */
namespace Humanizer.Localisation.NumberDecomposer
{
    internal class SpanishNumberDecomposer : NumberDecomposerBase
    {
        /// <summary>
        /// Both name arrays run from units to thousands, matching the base's place indexes 0 to 3.
        /// </summary>
        public SpanishNumberDecomposer()
            : base("es",
                new[] { "unidad", "decena", "centena", "millar" },
                new[] { "unidades", "decenas", "centenas", "millares" })
        {
        }

        /// <summary>
        /// Unidad, decena and centena are feminine ("una decena"), millar masculine.
        /// </summary>
        protected override GrammaticalGender GetPlaceGender(int digitIndex)
        {
            return digitIndex == 3 ? GrammaticalGender.Masculine : GrammaticalGender.Feminine;
        }
    }
}
