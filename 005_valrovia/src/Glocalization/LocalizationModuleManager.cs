using System;
using System.Collections.Generic;
using System.Linq;

namespace VALROVIA.Glocalization
{
    /// <summary>
    /// Reads modules into key/value entries, and turns a value into the type asked for with the
    /// converters the plugin installers bound.
    /// </summary>
    public class LocalizationModuleManager
    {
        private readonly List<LocalizationConverter> converters;

        public LocalizationModuleManager(List<LocalizationConverter> converters)
        {
            this.converters = converters;
        }

        /// <summary>
        /// Adds the module's "key=value" lines to the entries; blank lines and lines starting with
        /// '#' are skipped, and "\n" in a value is a line break. A later module overrides a key.
        /// </summary>
        public void Read(LocalizationModule module, IDictionary<string, string> entries)
        {
            foreach (var line in module.Localizations.text.Split('\n'))
            {
                var entry = line.TrimEnd('\r');
                int separator = entry.IndexOf('=');
                if (entry.StartsWith("#") || separator < 0)
                {
                    continue;
                }
                entries[entry.Substring(0, separator)] = entry.Substring(separator + 1).Replace("\\n", "\n");
            }
        }

        public object Convert(Type type, string value)
        {
            return converters.First(c => c.Type == type).Convert(value);
        }
    }
}
