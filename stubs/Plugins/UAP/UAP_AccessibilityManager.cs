// Stand-in for the UI Accessibility Plugin (UAP): the accessibility manager's static state and settings; no screen reader runs here.
using UnityEngine;

public class UAP_AccessibilityManager : MonoBehaviour
{
    const string EnabledStateKey = "UAP_Enabled_State";
    const int DefaultSpeechRate = 50;

    static UAP_AccessibilityManager instance;
    static bool accessibilityEnabled;
    static bool readerEnabled = true;
    static int speechRate = DefaultSpeechRate;

    public static bool UseStub;

    public bool m_DefaultState;
    public bool m_EditorOverride;
    public bool m_SaveEnabledState;
    public bool IsTouchBlockerEnabled;

    public static bool IsReaderEnabled
    {
        get => readerEnabled;
        set
        {
            readerEnabled = value;
            Debug.Log("UAP: screen reader " + (value ? "on" : "off"));
        }
    }

    // The saved state (when this manager saves it) or else the default state decides whether accessibility starts on.
    void Awake()
    {
        instance = this;
        bool saved = m_SaveEnabledState && PlayerPrefs.HasKey(EnabledStateKey);
        accessibilityEnabled = saved ? PlayerPrefs.GetInt(EnabledStateKey, 0) == 1 : m_DefaultState;
        Debug.Log("UAP: accessibility manager started, accessibility " + (accessibilityEnabled ? "on" : "off"));
    }

    public static bool IsEnabled() => accessibilityEnabled;

    // On while enabled and a manager is running in the scene.
    public static bool IsActive() => accessibilityEnabled && instance != null && instance.enabled && instance.gameObject.activeInHierarchy;

    public static int GetSpeechRate() => speechRate;

    public static void SetSpeechRate(int rate)
    {
        speechRate = rate;
        Debug.Log("UAP: speech rate " + rate);
    }

    // Back to the plug-in's defaults.
    public static void ReInitialize()
    {
        accessibilityEnabled = false;
        readerEnabled = true;
        speechRate = DefaultSpeechRate;
        UseStub = false;
        Debug.Log("UAP: reinitialized");
    }

    public static void EnableAccessibility(bool enable, bool readNotification = false)
    {
        accessibilityEnabled = enable;
        if (instance != null && instance.m_SaveEnabledState) PlayerPrefs.SetInt(EnabledStateKey, enable ? 1 : 0);
        Debug.Log("UAP: accessibility " + (enable ? "enabled" : "disabled") + (readNotification ? " (announced)" : ""));
    }
}
