/*
 * Picks the money card bundle for the current culture's currency. It puts the culture's currency
 * symbol in place of the part after the last underscore, loads that bundle from Resources and
 * returns it through the ref argument.
 */
using System.Globalization;
using TalreLin.School.Activities.CardLine.Card.Model;
using UnityEngine;
using VALROVIA.Glocalization;
using Zenject;

namespace TalreLin.School.Activities.CardLine.Card.Bundles.Localizers
{
    public class MoneyCardBundleLocalizer : ICardBundleLocalizer
    {
        [Inject] private LocaleManager localeManager;

        public bool Localize(ref CardBundle bundle)
        {
            //Currency support
            var currentCultureInfo = localeManager.CurrentLocaleUI.CultureInfo;

            // The money check ignores letter case. Unlike CardBundleLocalizer, nothing checks
            // whether the name already matches, so every matching name is reloaded and returns
            // true, or throws when the asset is missing.
            if (bundle.name.ToLower().Contains("money") && bundle.name.Contains("_"))
            {
                var prefix = bundle.name.Substring(0, bundle.name.LastIndexOf("_") + 1);

                var symbol = currentCultureInfo.NumberFormat.CurrencySymbol;
                // Any culture sharing France's currency symbol, such as de-DE with €, uses the
                // word euro instead, so "Money_coins" loads "Money_euro".
                if (System.Globalization.CultureInfo.GetCultureInfo("fr-FR").NumberFormat.CurrencySymbol == currentCultureInfo.NumberFormat.CurrencySymbol)
                {
                    symbol = "euro";
                }

                var localizedBundle = Resources.Load<CardBundle>(prefix + symbol);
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
