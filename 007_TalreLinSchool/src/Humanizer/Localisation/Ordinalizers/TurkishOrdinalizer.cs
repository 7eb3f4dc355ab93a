/*
 * Ordinalizes number strings through the engine under the "tr" culture.
 */
namespace Humanizer.Localisation.Ordinalizers
{
    internal class TurkishOrdinalizer : DefaultOrdinalizer
    {
        public TurkishOrdinalizer()
            : base("tr")
        {
        }
    }
}
