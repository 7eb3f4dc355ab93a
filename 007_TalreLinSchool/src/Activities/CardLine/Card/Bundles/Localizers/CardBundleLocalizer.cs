/*
 * Swaps a card bundle for its copy in the current UI culture, loaded from Resources by putting the
 * culture name in place of whatever follows the last underscore. It returns true when the ref
 * argument was replaced.
 */
using System.Globalization;
using TalreLin.School.Activities.CardLine.Card.Model;
using UnityEngine;
using VALROVIA.Glocalization;
using Zenject;

namespace TalreLin.School.Activities.CardLine.Card.Bundles.Localizers
{
    public class CardBundleLocalizer : ICardBundleLocalizer
    {
        [Inject] private LocaleManager localeManager;

        public bool Localize(ref CardBundle bundle)
        {
            var currentCultureInfo = localeManager.CurrentLocaleUI.CultureInfo;

            // Names with no underscore, or that already contain the culture name, are left alone
            // and return false. For example, "shapes_en-US" under fr-FR loads "shapes_fr-FR", and
            // the call throws if that asset is missing.
            if (bundle.name.Contains("_") && !bundle.name.Contains(currentCultureInfo.Name))
            {
                var prefix = bundle.name.Substring(0, bundle.name.LastIndexOf("_") + 1);

                var localizedBundle = Resources.Load<CardBundle>(prefix + currentCultureInfo.Name);
                if (!localizedBundle)
                {
                    throw new System.InvalidOperationException("Impossible to localize card bundle " + bundle.name + " to " +
                                                               currentCultureInfo.Name);
                }

                bundle = localizedBundle;
                return true;
            }

            return false;
        }
    }
}
