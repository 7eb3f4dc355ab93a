/*
 * Creates, fills and tracks the CardView for each card model, using two dictionaries as a two-way
 * map. CreateCardView makes the Settings prefab through the Zenject container, registers the pair
 * and calls PopulateCardView, which turns the card's fields into view content and ends with the
 * view's Refresh. The destroy methods remove both map entries before destroying the GameObject, so
 * the maps stay in step. Clean destroys every view whose card is missing from a given list.
 */
using System;
using System.Collections.Generic;

using TalreLin.School.Activities.CardLine.Card.Model;

using UnityEngine;
using Zenject;
using Zenject.Internal;

namespace TalreLin.School.Activities.CardLine.Card.View
{
    public class CardViewManager
    {
        //Settings
        [System.Serializable]
        public class Settings
        {
            public CardView cardViewPrefab;
        }

        //Injections
        [Inject]
        private DiContainer injector;
        [Inject]
        private Settings settings;

        //Cache
        private readonly Dictionary<Card.Model.Card, CardView> cardViewMap = new Dictionary<Card.Model.Card, CardView>();
        /// <summary>
        /// Mirror of cardViewMap; every add and remove in this class changes both maps.
        /// </summary>
        private readonly Dictionary<CardView, Card.Model.Card> viewCardMap = new Dictionary<CardView, Card.Model.Card>();

        //Methods
        public CardView CreateCardView(Card.Model.Card card)
        {
            var view = injector.InstantiatePrefabForComponent<CardView>(settings.cardViewPrefab);
            view.transform.localScale = Vector3.one;
            cardViewMap[card] = view;
            viewCardMap[view] = card;

            PopulateCardView(card, view);

            return view;
        }

        public void PopulateCardView(Card.Model.Card card, CardView view)
        {
            view.ContentValue = card.value;
            // A null or empty valueText is passed on as is; any other value is used as a
            // localization key.
            view.ContentText = string.IsNullOrEmpty(card.valueText) ? card.valueText : TalreLin.AccountServices.Localization.LegacyLocalizationManager.Get(card.valueText);
            view.ContentImage = card.icon;
            view.ThumbnailType = card.thumbnailType;
            view.CustomThumbnailPrefab = card.customThumbnailPrefab;
            view.VerificationMode = card.verificationMode;

            // Never hides the verification and leaves ContentVerification unchanged.
            if (card.verificationMode != CardVerificationMode.Never)
            {
                view.ShowVerification = card.verificationMode == CardVerificationMode.Always;
                // Text cards show value then unit, so 5 and "cm" give "5cm". Image and audio cards
                // use the localized valueText if there is one, otherwise value plus unit. Custom
                // cards get null.
                view.ContentVerification =
                    view.ThumbnailType == CardThumbnailType.Text ? card.value + card.unit :
                    view.ThumbnailType == CardThumbnailType.Image || view.ThumbnailType == CardThumbnailType.Audio ? (!string.IsNullOrEmpty(card.valueText) ? TalreLin.AccountServices.Localization.LegacyLocalizationManager.Get(card.valueText) : card.value + card.unit) :
                    null;
            }
            else
            {
                view.ShowVerification = false;
            }


            // Throws when the card asks for a custom thumbnail but has no prefab.
            view.Refresh();
        }

        /// <summary>
        /// Lazy: lookups run only while the result is enumerated, and an unregistered view throws
        /// KeyNotFoundException at that point.
        /// </summary>
        public IEnumerable<Card.Model.Card> GetCards(IEnumerable<CardView> views)
        {
            foreach (var view in views)
            {
                yield return GetCard(view);
            }
        }

        public CardView GetCardView(Card.Model.Card card)
        {
            // Throws KeyNotFoundException for an unregistered card, so check ContainsCardView
            // first.
            return cardViewMap[card];
        }

        public Card.Model.Card GetCard(CardView view)
        {
            return viewCardMap[view];
        }

        public bool ContainsCardView(Card.Model.Card card)
        {
            return cardViewMap.ContainsKey(card);
        }

        public bool ContainsCardView(CardView view)
        {
            return viewCardMap.ContainsKey(view);
        }

        public void DestroyCardView(CardView view)
        {
            if (!ContainsCardView(view)) throw new ArgumentException("The card " + view.name + " is not registered");

            var card = GetCard(view);
            cardViewMap.Remove(card);
            viewCardMap.Remove(view);
            // Object.Destroy is deferred to the end of the frame, so the view still exists until
            // then even though it is no longer registered.
            UnityEngine.Object.Destroy(view.gameObject);
        }

        public void DestroyCardView(Card.Model.Card card)
        {
            if (!ContainsCardView(card)) throw new ArgumentException("The card " + card.name + " is not registered");

            var view = GetCardView(card);
            cardViewMap.Remove(card);
            viewCardMap.Remove(view);
            UnityEngine.Object.Destroy(view.gameObject);
        }

        public void Clean(List<Card.Model.Card> used)
        {
            // Cards to drop are collected first because removing dictionary entries inside the
            // foreach would throw.
            var remove = new List<Card.Model.Card>();
            foreach (var pair in cardViewMap)
            {
                var card = pair.Key;

                // List.Contains is linear, so the cost is the number of cards times the length of
                // the used list.
                if (!used.Contains(card))
                {
                    remove.Add(card);
                }
            }
            remove.ForEach((c) => DestroyCardView(c));
        }
    }
}
