using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.CardLine.Card.View.Deck
{
    /// <summary>
    /// A row of card views, laid out left to right in their order around the deck's position. A card dropped by a drag is
    /// reported to the deck manager, which settles where it goes.
    /// </summary>
    public class CardDeck : MonoBehaviour
    {
        [Serializable]
        public class Settings
        {
            public float cardSpacing = 2f;
        }

        [SerializeField]
        [InjectOptional]
        private Settings settings = new Settings();

        private readonly List<CardView> cards = new List<CardView>();

        public event CardView.CardViewEvent onCardBeginDrag;
        public event CardView.CardViewEvent onCardDropped;

        public IEnumerable<CardView> Cards => Prune();
        public int CardCount => Prune().Count;
        public float CardSpacing => settings.cardSpacing;

        public bool ShowBack
        {
            set { cards.ForEach(c => c.ShowBack = value); }
        }

        public bool ShowVerification
        {
            set { cards.ForEach(c => c.ShowVerification = value); }
        }

        public bool ContainsCard(CardView card)
        {
            return cards.Contains(card);
        }

        public void AddCard(CardView card)
        {
            InsertCard(card, cards.Count);
        }

        public void InsertCard(CardView card, int index)
        {
            cards.Insert(index, card);
            card.transform.SetParent(transform, false);
            card.onBeginDrag += OnCardBeginDrag;
            card.onEndDrag += OnCardDropped;
            Layout();
        }

        public void RemoveCard(CardView card)
        {
            cards.Remove(card);
            card.onBeginDrag -= OnCardBeginDrag;
            card.onEndDrag -= OnCardDropped;
            Layout();
        }

        /// <summary>
        /// Puts every card back on its place in the row.
        /// </summary>
        public void Layout()
        {
            for (int i = 0; i < cards.Count; i++)
            {
                cards[i].transform.localPosition = PlaceOf(i, cards.Count);
            }
        }

        /// <summary>
        /// The index a card dropped at this world position would take in the row: the number of cards left of it.
        /// </summary>
        public int IndexAt(Vector3 position, CardView except)
        {
            int index = 0;
            foreach (var card in cards)
            {
                if (card != except && card.transform.position.x < position.x)
                {
                    index++;
                }
            }
            return index;
        }

        /// <summary>
        /// A card destroyed leaves the row, and the others close up.
        /// </summary>
        private void LateUpdate()
        {
            if (cards.Exists(c => !c))
            {
                Prune();
                Layout();
            }
        }

        private List<CardView> Prune()
        {
            cards.RemoveAll(c => !c);
            return cards;
        }

        private Vector3 PlaceOf(int index, int count)
        {
            return new Vector3((index - (count - 1) / 2f) * settings.cardSpacing, 0, 0);
        }

        private void OnCardBeginDrag(CardView card)
        {
            onCardBeginDrag?.Invoke(card);
        }

        private void OnCardDropped(CardView card)
        {
            onCardDropped?.Invoke(card);
        }
    }
}
