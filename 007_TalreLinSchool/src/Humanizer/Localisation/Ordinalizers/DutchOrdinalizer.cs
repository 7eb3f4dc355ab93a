/*
 * Ordinalizes number strings through the engine under the "nl" culture.
 */
namespace Humanizer.Localisation.Ordinalizers
{
    internal class DutchOrdinalizer : DefaultOrdinalizer
    {
        public DutchOrdinalizer()
            : base("nl")
        {
        }
    }
}
