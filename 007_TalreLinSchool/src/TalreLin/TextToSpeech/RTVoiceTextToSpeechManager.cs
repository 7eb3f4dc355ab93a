/*
 * Speaks text through the RTVoice Speaker singleton, using a voice looked up for a stored culture
 * code. When the container calls Initialize, it replaces the code from settings with one derived
 * from the UI locale and creates the singleton. Read stops current speech before starting new
 * speech, and Dispose deletes the singleton if a Speaker is still present.
 */
using System;
using UnityEngine;
using Crosstales.RTVoice;
using VALROVIA.Glocalization;
using Zenject;

namespace TalreLin.TextToSpeech
{
    public class RTVoiceTextToSpeechManager : ITextToSpeechManager, IInitializable, IDisposable
    {
        [Inject]
        private LocaleManager localeManager;

        public bool Enabled { get; }
        /// <summary>
        /// Holds the id returned by the most recent Speak call.
        /// </summary>
        private string currentSpeechId;
        private string currentCulture;

        public RTVoiceTextToSpeechManager(Settings settings)
        {
            this.Enabled = settings.enabled;
            this.currentCulture = settings.culture;
        }

        public void Initialize()
        {
            // Overrides the culture passed in settings. For example, "fr-FR" becomes "FR".
            this.currentCulture = this.localeManager.CurrentLocaleUI.name.Split('-')[1];
            Crosstales.Common.Util.Singleton<Speaker>.CreateInstance(true, false);
            Debug.Log($"RtTextToSpeechManager2 : CurrentLocale={this.currentCulture}");
        }

        public void Read(string text)
        {
            if (Enabled)
            {
                // Silencing first makes a new Read cut off any speech still playing.
                Crosstales.Common.Util.Singleton<Speaker>.Instance.Silence(null);
                this.currentSpeechId = Crosstales.Common.Util.Singleton<Speaker>.Instance.Speak(text, null, Crosstales.Common.Util.Singleton<Speaker>.Instance.VoiceForCulture(this.currentCulture, 0, "en", false), true, 1f, 1f, 1f, "", true);
            }
        }

        public void Silence()
        {
            if (Enabled)
            {
                Crosstales.Common.Util.Singleton<Speaker>.Instance.Silence(null);
            }
        }

        public void Dispose()
        {
            // Deletion is attempted only while a Speaker object remains in the scene.
            if (GameObject.FindObjectOfType<Speaker>() != null)
            {
                Crosstales.Common.Util.Singleton<Speaker>.DeleteInstance();
            }
        }

        [Serializable]
        public class Settings
        {
            public bool enabled;
            public string culture;
        }
    }
}
