namespace Humanizer.Localisation.NumberDecomposer
{
    /// <summary>
    /// "2 centaines + 1 dizaine + 3 unités": the place letters U, D, C, M come from these names.
    /// </summary>
    internal class FrenchNumberDecomposer : NumberDecomposerBase
    {
        public FrenchNumberDecomposer()
            : base("fr",
                new[] { "unité", "dizaine", "centaine", "millier" },
                new[] { "unités", "dizaines", "centaines", "milliers" })
        {
        }

        /// <summary>
        /// Unité, dizaine and centaine are feminine ("une dizaine"), millier masculine.
        /// </summary>
        protected override GrammaticalGender GetPlaceGender(int digitIndex)
        {
            return digitIndex == 3 ? GrammaticalGender.Masculine : GrammaticalGender.Feminine;
        }
    }
}
