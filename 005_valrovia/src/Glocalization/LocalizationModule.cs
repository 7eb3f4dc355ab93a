using UnityEngine;

namespace VALROVIA.Glocalization
{
    /// <summary>
    /// One set of localizations of a locale: a text file of "key=value" lines. A value is a text,
    /// or the Resources path of a localized asset such as a font.
    /// </summary>
    [CreateAssetMenu(fileName = "LocalizationModule", menuName = "VALROVIA/Glocalization/Create LocalizationModule")]
    public class LocalizationModule : ScriptableObject
    {
        [SerializeField]
        private TextAsset localizations;

        public TextAsset Localizations => localizations;
    }
}
