using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace VALROVIA.Glocalization
{
    /// <summary>
    /// One locale asset: a culture and the localization modules that hold its texts and assets.
    /// The asset is named after its culture (e.g. "fr-FR").
    /// </summary>
    [CreateAssetMenu(fileName = "Glocale", menuName = "VALROVIA/Glocalization/Create Glocale")]
    public class Glocale : ScriptableObject
    {
        [SerializeField]
        private string cultureName;

        [SerializeField]
        private List<LocalizationModule> localizationModules = new List<LocalizationModule>();

        public string CultureName => cultureName;

        public CultureInfo CultureInfo => CultureInfo.GetCultureInfo(cultureName);

        public List<LocalizationModule> LocalizationModules => localizationModules;

        public static explicit operator CultureInfo(Glocale locale) => locale.CultureInfo;

        public static explicit operator string(Glocale locale) => locale.CultureName;
    }
}
