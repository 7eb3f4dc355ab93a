// Stand-in for the UI Accessibility Plugin (UAP) text-to-speech element: reports what it is asked to say; no speech is made.
using UnityEngine;

public class UapTTSSpeakElement : MonoBehaviour
{
    bool initialized;
    string speaking;

    public void Initialize()
    {
        initialized = true;
        Debug.Log("UAP TTS: initialized");
    }

    public void Speak(string text, bool interrupt)
    {
        if (!initialized) Initialize();
        speaking = text;
        Debug.Log($"UAP TTS: speak \"{text}\"" + (interrupt ? " (interrupting)" : ""));
    }

    public void Stop()
    {
        if (speaking == null) return;
        speaking = null;
        Debug.Log("UAP TTS: stop");
    }
}
