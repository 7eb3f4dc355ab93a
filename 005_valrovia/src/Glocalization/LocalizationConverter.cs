using System;

namespace VALROVIA.Glocalization
{
    /// <summary>
    /// Turns a module value into a localization of one type; the plugin installers bind one per
    /// type they support.
    /// </summary>
    public class LocalizationConverter
    {
        public Type Type { get; }

        private readonly Func<string, object> convert;

        public LocalizationConverter(Type type, Func<string, object> convert)
        {
            Type = type;
            this.convert = convert;
        }

        public object Convert(string value)
        {
            return convert(value);
        }
    }
}
