/*
 * Test component for the RT-Voice Speaker. On enable it subscribes to the voices-ready,
 * speak-start and speak-complete events, and it unsubscribes on disable. Read speaks the linked UI
 * Text's content and Speak speaks the Text string. Both first silence current speech and pick a
 * voice for Culture. The uid returned by the latest request filters the start and complete logs to
 * that request.
 */
namespace TalreLin.TextToSpeech
{
    using Crosstales.RTVoice;
    using UnityEngine;
    using UnityEngine.UI;

    public class TestRTVoice : MonoBehaviour
    {
        public string Text = "Hello world, I am RT-Voice!";
        public Text text;

        /// <summary>
        /// Holds the id returned by the most recent Speak call. Each new request overwrites it.
        /// </summary>
        private string uid;
        private string Culture;

        private void OnEnable()
        {
            Speaker.Instance.OnVoicesReady += voicesReady;
            Speaker.Instance.OnSpeakStart += speakStart;
            Speaker.Instance.OnSpeakComplete += speakComplete;
        }

        private void OnCultureChange(string obj)
        {
            Culture = obj;
        }

        private void OnDisable()
        {
            // The Speaker instance may already be gone during shutdown, so unsubscribing is
            // skipped when Unity reports it as null.
            if (Speaker.Instance != null)
            {
                Speaker.Instance.OnVoicesReady -= voicesReady;
                Speaker.Instance.OnSpeakStart -= speakStart;
                Speaker.Instance.OnSpeakComplete -= speakComplete;
            }
        }

        public void Read()
        {
            // Silencing first makes the new request replace any speech still playing.
            Speaker.Instance.Silence();
            uid = Speaker.Instance.Speak(text.text,
                null,
                Speaker.Instance.VoiceForCulture(Culture));
        }

        public void Speak()
        {
            Speaker.Instance.Silence();
            uid = Speaker.Instance.Speak(Text,
                null,
                Speaker.Instance.VoiceForCulture(Culture));
        }

        private void voicesReady()
        {
            Debug.Log("RT-Voice: " + Speaker.Instance.Voices.Count + " voices are ready to use!");
        }

        private void speakStart(Crosstales.RTVoice.Model.Wrapper wrapper)
        {
            // These events fire for every speech the Speaker plays. Because uid holds only the
            // latest request, earlier requests from this component are not logged either.
            if (wrapper.Uid == uid)
            {
                Debug.Log("RT-Voice: speak started: " + wrapper);
            }
        }

        private void speakComplete(Crosstales.RTVoice.Model.Wrapper wrapper)
        {
            if (wrapper.Uid == uid)
            {
                Debug.Log("RT-Voice: speak completed: " + wrapper);
            }
        }
    }
}
