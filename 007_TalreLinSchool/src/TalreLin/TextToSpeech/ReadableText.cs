/*
 * Links a UI button to text-to-speech. The button is shown only when the injected speech manager
 * is enabled, and clicking it reads the linked Text component's current string. All of the
 * button's click listeners are removed on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.TextToSpeech
{
    public class ReadableText : MonoBehaviour
    {
        [Inject]
        ITextToSpeechManager textToSpeechManager;

        [SerializeField]
        Button ttsButton;

        [SerializeField]
        Text text;

        private void Start()
        {
            ttsButton.gameObject.SetActive(textToSpeechManager.Enabled);
            ttsButton.onClick.AddListener(Read);
        }

        private void OnDestroy()
        {
            ttsButton.onClick.RemoveAllListeners();
        }

        void Read()
        {
            textToSpeechManager.Read(text.text);
        }
    }
}
