/*
 * Bokmål place names, "ener" to "tusenere", under the "nb-NO" culture, which formats the
 * decomposer's quantities and puts them into words.
 */
namespace Humanizer.Localisation.NumberDecomposer
{
    internal class NorwegianBokmalNumberDecomposer : NumberDecomposerBase
    {
        public NorwegianBokmalNumberDecomposer()
            : base("nb-NO",
                new[] { "ener", "tier", "hundrer", "tusener" },
                new[] { "enere", "tiere", "hundrere", "tusenere" })
        {
        }
    }
}
