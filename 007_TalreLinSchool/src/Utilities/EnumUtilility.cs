/*
 * Parses enum names from strings without throwing: TryParse catches any exception from Enum.Parse
 * and reports false, and Parse returns a caller-given default on failure.
 */
using System;
using UnityEngine;

namespace TalreLin.School.Utilities
{
    public class EnumUtilility
    {
        public static bool TryParse<T>(string text, out T enumResult) where T : struct
        {
            bool success = true;
            try
            {
                // Case-sensitive; Enum.Parse also accepts numeric strings and comma-separated
                // names.
                enumResult = (T) Enum.Parse(typeof(T), text);
            }
            catch
            {
                success = false;
                enumResult = default(T);
            }

            return success;
        }


        public static T Parse<T>(string text, T defaultValue = default(T)) where T : struct
        {
            T result = defaultValue;
            bool success = TryParse<T>(text, out result);
            if (!success)
            {
                result = defaultValue;
            }

            return result;
        }
    }
}
