using UnityEngine;

/// <summary>
/// Reports a fault the app has recovered from (bad saved data that was reset, a missing
/// setting) as a warning in the log.
/// </summary>
public static class BugFix
{
    public static void Report(string _message)
    {
        Debug.LogWarning(_message);
    }

    public static void ReportIf(bool _condition, string _message)
    {
        if (_condition)
        {
            Report(_message);
        }
    }
}
