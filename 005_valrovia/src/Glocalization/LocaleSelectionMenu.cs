using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace VALROVIA.Glocalization
{
    /// <summary>
    /// A picker with one button per available locale, named after its culture and labelled in its
    /// own language. A pick hides the menu and raises onLocaleSelected with the culture name.
    /// </summary>
    public class LocaleSelectionMenu : valrovia.ViewSystem.View
    {
        [Inject]
        private LocaleManager localeManager;

        [SerializeField]
        private Button localeButton;

        public event Action<string> onLocaleSelected;

        public override void Start()
        {
            base.Start();
            foreach (var locale in localeManager.AvailableLocales)
            {
                var button = Instantiate(localeButton, localeButton.transform.parent);
                button.name = locale.CultureName;
                button.GetComponentInChildren<Text>(true).text = locale.CultureInfo.NativeName;
                button.onClick.AddListener(() => Select(locale.CultureName));
            }
            localeButton.gameObject.SetActive(false);
        }

        private void Select(string cultureName)
        {
            SetVisible(false);
            onLocaleSelected?.Invoke(cultureName);
        }
    }
}
