/*
 * Nynorsk place names, "einar" to "tusenarar", under the "nn-NO" culture, which formats the
 * decomposer's quantities and puts them into words.
 */
namespace Humanizer.Localisation.NumberDecomposer
{
    internal class NorwegianNynorskNumberDecomposer : NumberDecomposerBase
    {
        public NorwegianNynorskNumberDecomposer()
            : base("nn-NO",
                new[] { "einar", "tiar", "hundrar", "tusenar" },
                new[] { "einarar", "tiarar", "hundrarar", "tusenarar" })
        {
        }
    }
}
