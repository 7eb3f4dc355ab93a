/*
 * Loads a card bundle, localizes it and keeps it as the current bundle for the activity,
 * forwarding random draws and order checks to it. A bundle asset in Resources takes precedence.
 * Otherwise each injected loader tries the name in turn. SetCardBundle must be called before the
 * draw and order methods, which throw otherwise.
 */
using System;
using System.Collections.Generic;
using Zenject;

namespace TalreLin.School.Activities.CardLine.Card.Model
{
    public class CardManager
    {
        [Inject] private List<ICardBundleLoader> loaders;
        [Inject] private List<ICardBundleLocalizer> localizers;
        private CardBundle bundle;
        
        public CardBundle LoadCardBundle(string resource)
        {
            // Unity's overloaded bool check on UnityEngine.Object treats a missing or destroyed
            // asset as false.
            var bundle = UnityEngine.Resources.Load<CardBundle>(resource);
            if (!bundle)
            {
                // The first loader that returns a bundle wins. Loaders that do not recognise the
                // name return null, so the loop moves on to the next one.
                foreach (var loader in loaders)
                {
                    bundle = loader.Load(resource);
                    if (bundle)
                    {
                        break;
                    }
                }
            }

            if (!bundle)
            {
                throw new ArgumentException("Impossible to load card bundle " + resource);
            }

            // Returns a copy, so later changes such as rounding or localizing never modify the
            // loaded asset.
            return UnityEngine.Object.Instantiate(bundle);
        }

        /// <summary>
        /// Each localizer gets the bundle by reference and may replace it. The first one that
        /// reports success stops the loop. An exception from one localizer is ignored and the next
        /// one is tried, so the bundle may come back unchanged.
        /// </summary>
        public CardBundle LocalizeCardBundle(CardBundle bundle)
        {
            foreach (var localizer in localizers)
            {
                try
                {
                    if (localizer.Localize(ref bundle))
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    
                }
            }

            return bundle;
        }

        public CardBundle SetCardBundle(CardBundle bundle)
        {
            // The stored bundle is the localized one, which may be a different object from the
            // argument.
            return this.bundle = LocalizeCardBundle(bundle);
        }
        
        public Model.Card GetRandomCard(List<Model.Card> exclude, float minValue = float.MinValue, float maxValue = float.MaxValue)
        {
            if (!bundle)
            {
                throw new InvalidOperationException("You must set a card bundle before calling this method");
            }
            return bundle.GetRandomCard(exclude, minValue, maxValue);
        }
        
        public List<Model.Card> GetRandomDeck(int cardCount, List<Model.Card> cards = null, float minValue = float.MinValue, float maxValue = float.MaxValue)
        {
            if (!bundle)
            {
                throw new InvalidOperationException("You must set a card bundle before calling this method");
            }
            return bundle.GetRandomDeck(cardCount, cards, minValue, maxValue);
        }

        public bool IsDeckOrdered(List<Model.Card> deck)
        {
            if (!bundle)
            {
                throw new InvalidOperationException("You must set a card bundle before calling this method");
            }
            return bundle.IsDeckOrdered(deck);
        }
    }
}
