/*
 * A Unity asset that holds a list of cards together with display, unit and verification settings
 * for the card line activity. Callers look cards up by name or value, draw random cards or decks
 * within a value range, and check whether a deck is in ascending order. When a unit system is set,
 * values are compared after conversion to base units. Subclasses can override lookup and random
 * drawing to generate cards rather than store them.
 */
using System;
using System.Collections.Generic;
using TalreLin.School.Activities.CardLine.Card.View;
using TalreLin.School.Utilities;
using TalreLin.UnitSystem;
using TalreLin.Entities.Attributes;
using UnityEngine;

namespace TalreLin.School.Activities.CardLine.Card.Model
{
    [CreateAssetMenu(fileName = "CardBundle", menuName = "We Want To Create/CardLine/CardBundle", order = 1)]
    public class CardBundle : ScriptableObject
    {
        [Tooltip("If undefined, units are not taken into account")]
        [SerializeField] protected UnitSystem.UnitSystem unitSystem;
        [SerializeField] protected Sprite icon;
        [SerializeField] protected CardThumbnailView customThumbnailPrefab;
        [SerializeField] protected CardVerificationMode verificationMode;
        [SerializeField] protected bool syncValueAndOrder;
        [SerializeField] protected CardThumbnailType thumbnailType = CardThumbnailType.Image;

        [SerializeField] private List<Card> cards;
        [Header("Utilities")]
        [SerializeField, ReadOnlyInInspector] private string path;
        
        /// <summary>
        /// Creates the list on first access, so Cards is never null even for a bundle made in code.
        /// </summary>
        public List<Card> Cards => cards = cards ?? new List<Card>();
        public UnitSystem.UnitSystem UnitSystem => unitSystem;
        public Sprite Icon => icon;
        /// <summary>
        /// The setter copies the mode onto every card in the list at that moment. Cards added later
        /// keep their own mode.
        /// </summary>
        public CardVerificationMode VerificationMode
        {
            get => verificationMode;
            set
            {
                verificationMode = value;
                foreach (var card in Cards)
                {
                    card.verificationMode = verificationMode;
                }
            }
        }
        public bool SyncValueAndOrder
        {
            get => syncValueAndOrder;
            set => syncValueAndOrder = value;
        }
        public string Path
        {
            get => path;
            set => path = value;
        }
        /// <summary>
        /// Like VerificationMode, the setter overwrites the thumbnail type of every card already in
        /// the list.
        /// </summary>
        public CardThumbnailType ThumbnailType
        {
            get => thumbnailType;
            set
            {
                thumbnailType = value;
                foreach (var card in Cards)
                {
                    card.thumbnailType = value;
                }

            }
        }

        public CardThumbnailView CustomThumbnailPrefab
        {
            get => customThumbnailPrefab;
            set => customThumbnailPrefab = value;
        }

        /// <summary>
        /// Instantiate gives an independent copy, so changes to the clone do not touch this asset.
        /// </summary>
        public CardBundle Clone()
        {
            return Instantiate(this);
        }

        /// <summary>
        /// A scratch list shared by GetRandomCard and GetRandomDeck. Each call clears and refills
        /// it before shuffling.
        /// </summary>
        protected List<Card> computeCards = new List<Card>();
        public void Round()
        {
            foreach (var c in Cards)
            {
                c.value = Mathf.Round(c.value);
            }
        }
        /// <summary>
        /// Returns the first card with that exact name, or null when none matches.
        /// </summary>
        public virtual Card GetCard(string name)
        {
            return Cards.Find(c => c.name == name);
        }
        
        /// <summary>
        /// Matches by exact float equality, with no unit conversion.
        /// </summary>
        public virtual Card GetCard(float value)
        {
            return Cards.Find(c => c.value == value);
        }
        
        public void AddCard(string cardName, Sprite sprite, float value, string unit)
        {
            AddCard(new Card {name = cardName, icon = sprite, value = value, unit = unit, thumbnailType = CardThumbnailType.Image});
        }
        
        /// <summary>
        /// Names are the identity of a card, so adding a second card with an existing name throws.
        /// </summary>
        public void AddCard(Card card)
        {
            if(Contains(card))
            {
                throw new ArgumentException("The card " + card.name + " is already contained");
            }
            Cards.Add(card);
        }

        public bool Contains(Card card)
        {
            return Cards.Find(c => c.name == card.name) != null;
        }
        
        /// <summary>
        /// Does nothing when no card has that name. The thumbnail type and verification mode are
        /// left unchanged.
        /// </summary>
        public void UpdateCard(string cardName, Sprite sprite, float value, string unit)
        {
            var card = GetCard(cardName);
            if (card == null) return;
            card.name = cardName;
            card.icon = sprite;
            card.value = value;
            card.unit = unit;
        }
        
        /// <summary>
        /// Shuffles a copy of all cards and returns the first one that is not excluded and whose
        /// base value lies in [minValue, maxValue]. It returns null if none fits. Exclusion
        /// compares references.
        /// </summary>
        public virtual Card GetRandomCard(List<Card> exclude, float minValue = float.MinValue, float maxValue = float.MaxValue)
        {
            //We must make sure we have random cards each time
            Card randomCard = null;
            computeCards.Clear();
            Cards.ForEach(c => computeCards.Add(c));
            computeCards.Shuffle();
            foreach (var card in computeCards)
            {
                var value = unitSystem != null ? unitSystem.GetBaseValue(card.value, card.unit) : card.value;
                if (!exclude.Contains(card) && Mathf.Clamp(value, minValue, maxValue) == value)
                {
                    randomCard = card;
                    break;
                }
            }

            return randomCard;
        }
        
        /// <summary>
        /// Appends matching cards from a shuffled copy until the deck reaches cardCount. Throws
        /// when the bundle has too few cards in range.
        /// </summary>
        public virtual List<Card> GetRandomDeck(int cardCount, List<Card> deck = null, float minValue = float.MinValue, float maxValue = float.MaxValue)
        {
            deck = deck ?? new List<Card>();
            computeCards.Clear();
            Cards.ForEach(c => computeCards.Add(c));
            computeCards.Shuffle();
            foreach (var card in computeCards)
            {
                var value = unitSystem != null ? unitSystem.GetBaseValue(card.value, card.unit) : card.value;
                if (Mathf.Clamp(value, minValue, maxValue) == value)
                {
                    deck.Add(card);
                    if(deck.Count == cardCount)
                    {
                        break;
                    }
                }
            }

            if (deck.Count < cardCount)
            {
                throw new ArgumentException("Card bundle " + name + " cannot create a random deck of " + cardCount + " cards with min " + minValue + " and max " + maxValue);
            }
            return deck;
        }

        /// <summary>
        /// True when base values never decrease along the deck; near-equal values count as in
        /// order. For example, 1, 2, 2, 5 passes and 3, 1 fails. An empty deck is ordered.
        /// </summary>
        public bool IsDeckOrdered(IEnumerable<Card> deck)
        {
            var ordered = true;
            var last = float.MinValue;
            foreach (var card in deck)
            {
                var value = unitSystem != null ? unitSystem.GetBaseValue(card.value, card.unit) : card.value;
                if (last <= value || Mathf.Approximately(last, value))
                {
                    last = value;
                }
                else
                {
                    ordered = false;
                    break;
                }
            }

            return ordered;
        }

        /// <summary>
        /// Overwrites each value with its position plus one, so three cards get 1, 2 and 3.
        /// </summary>
        public void SyncValueFromOrder()
        {
            for (var i = 0; i < Cards.Count; i++)
            {
                Cards[i].value = i + 1;
            }
        }
    }
}
