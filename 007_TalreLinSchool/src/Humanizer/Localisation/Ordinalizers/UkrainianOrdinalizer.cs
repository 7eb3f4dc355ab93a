/*
 * Ordinalizes number strings through the engine under the "uk" culture.
 */
namespace Humanizer.Localisation.Ordinalizers
{
    internal class UkrainianOrdinalizer : DefaultOrdinalizer
    {
        public UkrainianOrdinalizer()
            : base("uk")
        {
        }
    }
}
