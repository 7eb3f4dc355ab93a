/*
 * Implements the speech interface by writing each requested text to the Unity console instead of
 * speaking it. A flag fixed at construction gates this, and silencing does nothing.
 */
using System;
using UnityEngine;

namespace TalreLin.TextToSpeech
{
    public class LogTextToSpeechManager : ITextToSpeechManager
    {
        public bool Enabled { get; }

        public LogTextToSpeechManager(Settings settings)
        {
            Enabled = settings.enabled;
        }

        public void Read(string text)
        {
            if (Enabled)
            {
                Debug.Log(text);
            }
        }

        public void Silence()
        {
        }

        [Serializable]
        public class Settings
        {
            public bool enabled;
        }
    }
}
