/*
 * Ordinalizes number strings through the engine under the "pt" culture.
 */
namespace Humanizer.Localisation.Ordinalizers
{
    internal class PortugueseOrdinalizer : DefaultOrdinalizer
    {
        public PortugueseOrdinalizer()
            : base("pt")
        {
        }
    }
}
