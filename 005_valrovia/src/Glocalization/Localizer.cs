using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace VALROVIA.Glocalization
{
    /// <summary>
    /// Sets each field's component property to its key's localization in the current UI locale
    /// when enabled, and again each time a locale is set while it is enabled.
    /// </summary>
    public class Localizer : MonoBehaviour, ILocaleHandler
    {
        [Inject]
        private LocaleManager localeManager;

        [Inject]
        private LocalizationManager localizationManager;

        [SerializeField]
        private List<LocalizedComponentField> localizedFields = new List<LocalizedComponentField>();

        public void AddField(Component component, string property, string key)
        {
            localizedFields.Add(new LocalizedComponentField { component = component, property = property, key = key });
        }

        private void OnEnable()
        {
            localeManager.RegisterLocaleHandler(this);
            Localize();
        }

        private void OnDisable()
        {
            localeManager.UnregisterLocaleHandler(this);
        }

        public void OnLocaleSet(Glocale locale, Glocale localeUI)
        {
            Localize();
        }

        private void Localize()
        {
            foreach (var field in localizedFields)
            {
                var property = field.component.GetType().GetProperty(field.property);
                property.SetValue(field.component, localizationManager.Get(property.PropertyType, field.key));
            }
        }
    }
}
