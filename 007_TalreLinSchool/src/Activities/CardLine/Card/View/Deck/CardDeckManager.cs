using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Activities.CardLine.Card.View.Deck
{
    /// <summary>
    /// Owns the drag of cards between decks: a card dropped near a deck its own deck has a transition to is proposed
    /// there (onCandidateOperation) at the index where it was dropped; accepted, it moves there; refused or dropped
    /// elsewhere, it goes back to its place.
    /// </summary>
    public class CardDeckManager : MonoBehaviour
    {
        [SerializeField]
        private float dropDistance = 1.5f;

        private readonly List<CardDeck> decks = new List<CardDeck>();
        private readonly List<CardDeckOperation.Transition> transitions = new List<CardDeckOperation.Transition>();
        private CardView dragged;

        public event CardDeckOperationEvent onCandidateOperation;

        public void AddDeck(CardDeck deck)
        {
            decks.Add(deck);
            deck.onCardBeginDrag += OnCardBeginDrag;
            deck.onCardDropped += card => OnCardDropped(deck, card);
        }

        public void AddTransition(CardDeck from, CardDeck to)
        {
            transitions.Add(new CardDeckOperation.Transition { source = from, target = to });
        }

        /// <summary>
        /// Cancels the drag under way: its card goes back to its place and its drop is ignored.
        /// </summary>
        public void StopCardDrag()
        {
            if (dragged)
            {
                var card = dragged;
                dragged = null;
                decks.Find(d => d.ContainsCard(card))?.Layout();
            }
        }

        private void OnCardBeginDrag(CardView card)
        {
            dragged = card;
        }

        private void OnCardDropped(CardDeck source, CardView card)
        {
            if (dragged != card)
            {
                source.Layout();
                return;
            }
            dragged = null;
            var transition = transitions.Find(t => t.source == source && Mathf.Abs(card.transform.position.y - t.target.transform.position.y) < dropDistance);
            if (transition == null || onCandidateOperation == null)
            {
                source.Layout();
                return;
            }
            onCandidateOperation(new CardDeckOperation(transition, card, transition.target.IndexAt(card.transform.position, card), Settle));
        }

        private void Settle(CardDeckOperation operation, bool accepted)
        {
            if (accepted)
            {
                operation.transition.source.RemoveCard(operation.candidate);
                operation.transition.target.InsertCard(operation.candidate, operation.index);
            }
            else
            {
                operation.transition.source.Layout();
            }
        }

        public delegate void CardDeckOperationEvent(CardDeckOperation operation);
    }
}
