/*
 * Ordinalizes number strings through the engine under the "de" culture.
 */
namespace Humanizer.Localisation.Ordinalizers
{
    internal class GermanOrdinalizer : DefaultOrdinalizer
    {
        public GermanOrdinalizer()
            : base("de")
        {
        }
    }
}
