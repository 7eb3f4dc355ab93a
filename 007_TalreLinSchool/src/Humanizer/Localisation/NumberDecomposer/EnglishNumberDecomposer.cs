/*
 * English place names, "unit" to "thousand": singular for a quantity of one, plural otherwise.
 */
namespace Humanizer.Localisation.NumberDecomposer
{
    internal class EnglishNumberDecomposer : NumberDecomposerBase
    {
        public EnglishNumberDecomposer()
            : base("en",
                new[] { "unit", "ten", "hundred", "thousand" },
                new[] { "units", "tens", "hundreds", "thousands" })
        {
        }
    }
}
