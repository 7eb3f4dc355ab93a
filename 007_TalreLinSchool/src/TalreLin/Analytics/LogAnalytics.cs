using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalreLin.Analytics
{
    /// <summary>
    /// Stand-in for the analytics server: each event and user property becomes one log line.
    /// </summary>
    public class LogAnalytics : IAnalytics
    {
        public void LogEvent(string eventName, Dictionary<string, object> properties)
        {
            var values = properties == null ? "" : string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}"));
            Debug.Log($"Analytics event \"{eventName}\" {{{values}}}");
        }

        public void SetUserProperty(string name, string value)
        {
            Debug.Log($"Analytics user property {name}={value}");
        }
    }
}
