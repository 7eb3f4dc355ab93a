using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.TextToSpeech
{
    /// <summary>
    /// Speaks through a UapTTSSpeakElement that is created on a new GameObject at the first enabled
    /// Read. Enabled is fixed at construction, and when it is false Read does nothing. Each Read
    /// stops current speech before queuing the new text.
    /// </summary>
    public class UAPTextToSpeechManager : ITextToSpeechManager
    {
        [Serializable]
        public class Settings
        {
            public bool enabled;
        }

        private UapTTSSpeakElement queue;

        public bool Enabled { get; }

        public UAPTextToSpeechManager(Settings settings)
        {
            Enabled = settings.enabled;
        }
        
        private void Initialize()
        {
            var gameObject = new GameObject("UAP TTS Audio Queue");
            queue = gameObject.AddComponent<UapTTSSpeakElement>();
            queue.Initialize();
        }
        
        public void Read(string text)
        {
            if (!Enabled)
                return;

            // Unity's == also treats a destroyed component as null, so a queue destroyed along
            // with its scene is rebuilt on the next Read.
            if (queue == null)
                Initialize();

            queue.Stop();
            queue.Speak(text, true);
        }

        public void Silence()
        {
            // Before the first Read there is no queue yet, and this call does nothing.
            queue?.Stop();
        }
    }
}
