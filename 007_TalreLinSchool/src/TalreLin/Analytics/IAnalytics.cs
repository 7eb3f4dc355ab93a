using System.Collections.Generic;

namespace TalreLin.Analytics
{
    /// <summary>
    /// Where the game reports what the player does.
    /// </summary>
    public interface IAnalytics
    {
        void LogEvent(string eventName, Dictionary<string, object> properties);

        void SetUserProperty(string name, string value);
    }
}
