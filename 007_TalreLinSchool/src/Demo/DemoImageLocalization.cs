/*
 * Swaps an image's sprite whenever the UI locale is set, staying registered with the locale
 * manager from Start until OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using VALROVIA.Glocalization;
using Zenject;

namespace TalreLin.School.Demo
{
    public class DemoImageLocalization : MonoBehaviour, ILocaleHandler
    {
        [Inject] private LocaleManager localeManager;

        [SerializeField]
        private Image toLocalize;
        [SerializeField]
        private Sprite norwegianSprite;
        [SerializeField]
        private Sprite finnishSprite;


        private void Start()
        {
            localeManager.RegisterLocaleHandler(this);
        }

        private void OnDestroy()
        {
            localeManager.UnregisterLocaleHandler(this);
        }

        public void OnLocaleSet(Glocale locale, Glocale localeUI)
        {
            // Ordinal, case-sensitive match on the UI locale name; every other locale gets the
            // Norwegian sprite.
            if (string.Equals(localeUI.name, "fi-FI"))
            {
                toLocalize.sprite = finnishSprite;
            }
            else
            {
                toLocalize.sprite = norwegianSprite;
            }
        }
    }
}
