/*
 * Ordinalizes number strings through the engine under the "es" culture.
 */
namespace Humanizer.Localisation.Ordinalizers
{
    internal class SpanishOrdinalizer : DefaultOrdinalizer
    {
        public SpanishOrdinalizer()
            : base("es")
        {
        }
    }
}
