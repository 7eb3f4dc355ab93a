/*
 * Chooses which speech engine backs the interface once the RTVoice speaker reports its voices
 * ready. It uses an RTVoice engine when the speaker has a voice for the UI locale's culture code,
 * and otherwise the UAP engine. Initialize either makes that choice at once or waits on the
 * speaker's ready event. Read and Silence forward to whichever engine was picked. The choice is
 * logged and sent as an analytics event, and Dispose unsubscribes and deletes the speaker
 * singleton if a Speaker object remains in the scene.
 */
using TalreLin.Analytics;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;
using UnityEngine;
using VALROVIA.Glocalization;
using Zenject;

namespace TalreLin.TextToSpeech
{

    public class MultiplexerTextToSpeechManager : ITextToSpeechManager, IInitializable, System.IDisposable
    {
        [Inject]
        private LocaleManager localeManager;

        [Inject]
        private IAnalytics analytics;

        /// <summary>
        /// Holds the second dash-separated part of the UI locale name, so "en-US" gives "US".
        /// OnVoicesReady hands it to the RTVoice engine as its culture.
        /// </summary>
        private string localeManagerCurrentLocaleUI;
        /// <summary>
        /// Stays null until OnVoicesReady runs, which is why Read and Silence use null-conditional
        /// calls.
        /// </summary>
        private ITextToSpeechManager textToSpeechManager;

        public bool Enabled { get; private set; }
        

        public MultiplexerTextToSpeechManager(RTVoiceTextToSpeechManager.Settings settings)
        {
            Enabled = settings.enabled;
        }

        public void Initialize()
        {
            // When disabled, no engine is ever created, so Read and Silence do nothing.
            if (this.Enabled)
            {
                // If the voices are already loaded, the engine is chosen now. Otherwise
                // OnVoicesReady runs when the speaker raises its ready event.
                if (Crosstales.Common.Util.Singleton<Crosstales.RTVoice.Speaker>.Instance.areVoicesReady)
                {
                    this.OnVoicesReady();
                }
                else
                {
                    Crosstales.Common.Util.Singleton<Crosstales.RTVoice.Speaker>.Instance.OnVoicesReady += new Crosstales.RTVoice.VoicesReady(this.OnVoicesReady);
                }
            }
        }

        private void OnVoicesReady()
        {
            // A locale name with no dash makes index 1 throw an IndexOutOfRangeException before
            // any engine is chosen.
            this.localeManagerCurrentLocaleUI = this.localeManager.CurrentLocaleUI.name.Split('-')[1];
            bool isVoiceForCultureAvailable = Crosstales.Common.Util.Singleton<Crosstales.RTVoice.Speaker>.Instance.isVoiceForCultureAvailable(this.localeManagerCurrentLocaleUI);
            string systemCulture = SystemCultureHelper.GetSystemCultureInfo().Name;
            TextToSpeechManagerType managerType = TextToSpeechManagerType.RTVoice;

            Debug.Log($"MultiplexerTextToSpeechManager : CurrentLocale={this.localeManagerCurrentLocaleUI} IsVoiceForCultureAvailable={isVoiceForCultureAvailable}; "
                 + $"ThreadCulture={Thread.CurrentThread.CurrentCulture.Name}; ThreadUICulture={Thread.CurrentThread.CurrentUICulture.Name}"
                 + $"Globalization.CultureInfo.CurrentCulture={CultureInfo.CurrentCulture}");

            if (isVoiceForCultureAvailable)
            {
                // The engine is built with new rather than resolved from the container. Its
                // culture therefore comes from these settings, and its Initialize is not called
                // from here.
                this.textToSpeechManager = new RTVoiceTextToSpeechManager(new RTVoiceTextToSpeechManager.Settings() { enabled = this.Enabled, culture = this.localeManagerCurrentLocaleUI });
                Debug.Log($"MultiplexerTextToSpeechManager : Use RTVoiceTextToSpeechmanager");
            }
            else
            {
                this.textToSpeechManager = new UAPTextToSpeechManager(new UAPTextToSpeechManager.Settings() { enabled = this.Enabled});
                Debug.Log($"MultiplexerTextToSpeechManager : Use UAPTextToSpeechManager");
                // The manager type defaults to RTVoice and is switched only on this branch, so the
                // analytics event matches the engine actually created.
                managerType = TextToSpeechManagerType.UAP;
            }

            // Records whether speech is enabled, which engine was chosen, and both the requested
            // and the system culture.
            this.analytics.LogEvent("Initialize Text To Speech Manager",
                new Dictionary<string, object>() {
                    {"enabled", this.Enabled },
                    {"manager_type", managerType },
                    {"requested_culture", this.localeManagerCurrentLocaleUI },
                    {"system_culture", systemCulture }
                });
        }

        /// <summary>
        /// Does nothing until OnVoicesReady has picked an engine.
        /// </summary>
        public void Silence()
        {
            this.textToSpeechManager?.Silence();
        }

        public void Read(string text)
        {
            this.textToSpeechManager?.Read(text);
        }

        public void Dispose()
        {
            // Removing a newly built delegate still matches the one added in Initialize, because
            // delegate equality compares target and method. If nothing was subscribed, the removal
            // has no effect.
            Crosstales.Common.Util.Singleton<Crosstales.RTVoice.Speaker>.Instance.OnVoicesReady -= new Crosstales.RTVoice.VoicesReady(this.OnVoicesReady);
            // The singleton is deleted only while a Speaker object still exists in the scene.
            if (GameObject.FindObjectOfType<Crosstales.RTVoice.Speaker>() != null)
            {
                Crosstales.Common.Util.Singleton<Crosstales.RTVoice.Speaker>.DeleteInstance();
            }
        }

    }
}
