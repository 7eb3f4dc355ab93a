extern alias HumanizerLib;
using System.Globalization;
using Lib = HumanizerLib::Humanizer;

namespace Humanizer.Localisation.Ordinalizers
{
    /// <summary>
    /// Hands the number on to the word engine's ordinalizer for this ordinalizer's culture. The default one
    /// uses the invariant culture, which leaves the number string as it is.
    /// </summary>
    internal class DefaultOrdinalizer : IOrdinalizer
    {
        private readonly CultureInfo culture;

        public DefaultOrdinalizer()
            : this(CultureInfo.InvariantCulture)
        {
        }

        protected DefaultOrdinalizer(string localeCode)
            : this(new CultureInfo(localeCode))
        {
        }

        private DefaultOrdinalizer(CultureInfo culture)
        {
            this.culture = culture;
        }

        public string Convert(int number, string numberString)
        {
            return Lib.OrdinalizeExtensions.Ordinalize(numberString, culture);
        }

        public string Convert(int number, string numberString, GrammaticalGender gender)
        {
            return Lib.OrdinalizeExtensions.Ordinalize(numberString, (Lib.GrammaticalGender)(int)gender, culture);
        }
    }
}
