// Stand-in for Crosstales RT-Voice (Crosstales.RTVoice): the text-to-speech Speaker; reports what it is asked to say, no sound is made.
using System;
using System.Collections.Generic;
using Crosstales.Common.Util;
using Crosstales.RTVoice.Model;
using UnityEngine;

namespace Crosstales.RTVoice
{
    public delegate void VoicesReady();

    public delegate void SpeakStart(Wrapper wrapper);

    public delegate void SpeakComplete(Wrapper wrapper);

    public class Speaker : Singleton<Speaker>
    {
        // The voices installed on this machine: none, unless a test adds some.
        static readonly List<Voice> installedVoices = new List<Voice>();

        readonly List<Wrapper> speaking = new List<Wrapper>();
        bool voicesReadyRaised;

        public event VoicesReady OnVoicesReady;
        public event SpeakStart OnSpeakStart;
        public event SpeakComplete OnSpeakComplete;

        // The voice list is read at once: it is ready from the start, and OnVoicesReady is raised on the first frame.
        public bool areVoicesReady => true;

        public List<Voice> Voices => installedVoices;

        // The first voice whose culture starts with `culture` (then `fallbackCulture`), or null.
        public Voice VoiceForCulture(string culture, int index = 0, string fallbackCulture = "en", bool isFuzzy = true)
        {
            var voices = VoicesFor(culture);
            if (voices.Count == 0 && !string.IsNullOrEmpty(fallbackCulture)) voices = VoicesFor(fallbackCulture);
            return voices.Count > index ? voices[index] : null;
        }

        public bool isVoiceForCultureAvailable(string culture) => VoicesFor(culture).Count > 0;

        // Starts at once and completes on the next frame; returns the utterance's uid.
        public string Speak(string text, AudioSource source, Voice voice, bool speakImmediately = true, float rate = 1, float pitch = 1,
            float volume = 1, string outputFile = "", bool forceSSML = true)
        {
            var wrapper = new Wrapper(text, voice);
            Debug.Log($"RT-Voice: speak \"{text}\" with voice {voice?.Name ?? "(default)"}");
            speaking.Add(wrapper);
            OnSpeakStart?.Invoke(wrapper);
            return wrapper.Uid;
        }

        public void Silence(string uid = null)
        {
            if (speaking.Count == 0) return;
            speaking.RemoveAll(w => uid == null || w.Uid == uid);
            Debug.Log("RT-Voice: silence");
        }

        void Update()
        {
            if (!voicesReadyRaised)
            {
                voicesReadyRaised = true;
                OnVoicesReady?.Invoke();
            }
            if (speaking.Count == 0) return;
            var done = speaking.ToArray();
            speaking.Clear();
            foreach (var wrapper in done) OnSpeakComplete?.Invoke(wrapper);
        }

        List<Voice> VoicesFor(string culture)
            => installedVoices.FindAll(v => culture != null && v.Culture.StartsWith(culture, StringComparison.OrdinalIgnoreCase));
    }
}
