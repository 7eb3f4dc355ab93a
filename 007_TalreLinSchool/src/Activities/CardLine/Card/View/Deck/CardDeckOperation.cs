using System;

namespace TalreLin.School.Activities.CardLine.Card.View.Deck
{
    /// <summary>
    /// A card proposed for a move from one deck to another at an index, waiting to be accepted or refused once.
    /// </summary>
    public class CardDeckOperation
    {
        /// <summary>
        /// A move the deck manager allows: from the source deck to the target deck.
        /// </summary>
        public class Transition
        {
            public CardDeck source;
            public CardDeck target;
        }

        public Transition transition;
        public CardView candidate;
        public int index;

        private readonly Action<CardDeckOperation, bool> settle;

        public CardDeckOperation(Transition transition, CardView candidate, int index, Action<CardDeckOperation, bool> settle)
        {
            this.transition = transition;
            this.candidate = candidate;
            this.index = index;
            this.settle = settle;
        }

        public void Accept()
        {
            settle(this, true);
        }

        public void Refuse()
        {
            settle(this, false);
        }
    }
}
