/*
 * Attaches a Localizer through a Zenject instantiator, resets its private field list by
 * reflection, then registers each component, property and key triple.
 */
using System.Reflection;
using UnityEngine;
using Zenject;
using VALROVIA.Glocalization;

namespace TalreLin.School.Localization.Bridge
{
    public static class LocalizerPatcherUtility
    {
	    /// <summary>
	    /// Looked up once by name; if Localizer has no such private instance field this is null and
	    /// SetValue in the method throws.
	    /// </summary>
	    static readonly FieldInfo localizedField = typeof(Localizer).GetField("localizedFields", BindingFlags.NonPublic | BindingFlags.Instance);

		public static Localizer InstantiateLocalizer(this IInstantiator instantiator, GameObject gameObject, System.Collections.Generic.IEnumerable<(Component component, string propertyName, string localizationKey)> localizedFields)
		{
            // Adding the component while inactive holds back Unity's Awake and OnEnable until
            // reactivation, so the fields are registered first; the object ends active even if it
            // began inactive.
            gameObject.SetActive(false);
            Localizer localizer = instantiator.InstantiateComponent<Localizer>(gameObject);
            // A fresh empty list means only the triples passed here end up registered.
            localizedField.SetValue(localizer, new System.Collections.Generic.List<LocalizedComponentField>());
            
            foreach (var (component, propertyName, localizationKey) in localizedFields)
            {
                localizer.AddField(component, propertyName, localizationKey);
            }
            gameObject.SetActive(true);

            return localizer;
		}
	}
}
