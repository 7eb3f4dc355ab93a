/*
 * Ordinalizes number strings through the engine under the "en" culture.
 */
namespace Humanizer.Localisation.Ordinalizers
{
    internal class EnglishOrdinalizer : DefaultOrdinalizer
    {
        public EnglishOrdinalizer()
            : base("en")
        {
        }
    }
}
