/*
 * Ordinalizes number strings through the engine under the "ru" culture.
 */
namespace Humanizer.Localisation.Ordinalizers
{
    internal class RussianOrdinalizer : DefaultOrdinalizer
    {
        public RussianOrdinalizer()
            : base("ru")
        {
        }
    }
}
