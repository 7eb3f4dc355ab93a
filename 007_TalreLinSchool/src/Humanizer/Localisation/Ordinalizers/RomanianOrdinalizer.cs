/*
 * Ordinalizes number strings through the engine under the "ro" culture.
 */
namespace Humanizer.Localisation.Ordinalizers
{
    internal class RomanianOrdinalizer : DefaultOrdinalizer
    {
        public RomanianOrdinalizer()
            : base("ro")
        {
        }
    }
}
