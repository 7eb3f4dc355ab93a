/*
 * Treats a missing token, JSON null, an array or object with no children and an empty string as
 * empty; whitespace strings, 0 and false count as present.
 */
using Newtonsoft.Json.Linq;

namespace TalreLin.School.Utilities
{
    public static class JTokenExtension
    {
        public static bool IsNullOrEmpty(this JToken jToken)
        {
            return (jToken == null) ||
                   (jToken.Type == JTokenType.Array && !jToken.HasValues) ||
                   (jToken.Type == JTokenType.Object && !jToken.HasValues) ||
                   (jToken.Type == JTokenType.String && jToken.ToString() == string.Empty) ||
                   (jToken.Type == JTokenType.Null);
        }
    }
}
