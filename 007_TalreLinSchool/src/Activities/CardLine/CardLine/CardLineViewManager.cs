/*
 * Registers a game deck and a player deck with the CardDeckManager, with one transition from the
 * player deck to the game deck. Candidate operations from the deck manager are translated from
 * views into card models and handed to OnPlayerCandidateOperation subscribers, who accept or
 * refuse them. The class also runs coroutines for the deal flip, for sliding the player deck off
 * screen and back, and for re-centring the scroll view. It creates and destroys card views through
 * CardViewManager. Start records the player deck's resting position before AnimatePlayerDeckOut
 * moves it, and AnimatePlayerDeckIn later returns the deck to that position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TalreLin.AccountServices.Localization;
using TalreLin.School.Activities.CardLine.Card.Model;
using TalreLin.School.Activities.CardLine.Card.View;
using TalreLin.School.Activities.CardLine.Card.View.Deck;
using TalreLin.School.Utilities;
using UnityEngine;
using UnityEngine.UI;
using VALROVIA.Core.Math;
using Zenject;

namespace TalreLin.School.Activities.CardLine.CardLine
{
    public class CardLineViewManager : MonoBehaviour
    {
        //dependencies
        [Header("Dependencies")]
        [Inject]
        private CardViewManager cardViewManager;
        [SerializeField]
        private CardDeckManager cardDeckManager;
        [SerializeField]
        private ScrollRect scrollRect;
        [SerializeField]
        private Image boardIcon;
        //parameters
        [Header("Parameters")] [Tooltip("Beware this settings can be overriden by injection")] [Inject(Optional = true)] [SerializeField]
        private Settings settings;
        [SerializeField] private CardDeck gameDeck;
        [SerializeField] private CardDeck playerDeck;

        public event CardDeckOperationEvent OnPlayerCandidateOperation;
        public CardDeck GameDeck => gameDeck;
        public CardDeck PlayerDeck => playerDeck;

        /// <summary>
        /// AnimatePlayerDeckIn returns the deck to this position, and AnimatePlayerDeckOut keeps
        /// its x and z.
        /// </summary>
        private Vector3 playerDeckOriginalPosition;

        public void Start()
        {
            // This must be read before AnimatePlayerDeckOut starts moving the transform, or the
            // resting position would be lost.
            playerDeckOriginalPosition = playerDeck.transform.position;

            cardDeckManager.AddDeck(gameDeck);
            cardDeckManager.AddDeck(playerDeck);

            // Only moves from the player deck to the game deck are registered; no reverse
            // transition is added here.
            cardDeckManager.AddTransition(playerDeck, gameDeck);

            cardDeckManager.onCandidateOperation += OnCandidateOperation;

            // The player deck starts below the screen; AnimatePlayerDeckIn moves it back.
            StartCoroutine(AnimatePlayerDeckOut());
        }

        private void OnDestroy()
        {
            // Unity's bool check skips unsubscribing when the deck manager has already been
            // destroyed.
            if (cardDeckManager)
            {
                cardDeckManager.onCandidateOperation -= OnCandidateOperation;
            }
        }

        //scroll

        public void EnableScroll(bool enabled)
        {
            scrollRect.enabled = enabled;
        }

        public void CenterScroll()
        {
            // This snaps at once; CenterScrollAnimation reaches the same position over 0.5 s.
            scrollRect.content.localPosition = Vector2.zero;
        }
        
        public IEnumerator CenterScrollAnimation()
        {
            yield return AnimationUtils.Move(scrollRect.content, scrollRect.content.localPosition, Vector3.zero, 0.5f, Ease.OutQuad);
        }

        /// <summary>
        /// With no subscriber, the operation is refused immediately. Otherwise the subscriber
        /// decides through the wrapper's Accept or Refuse.
        /// </summary>
        private void OnCandidateOperation(CardDeckOperation operation)
        {
            if (OnPlayerCandidateOperation != null)
            {
                // The target deck's views and the candidate are converted to card models, so
                // listeners never handle views.
                var targetDeck = cardViewManager.GetCards(operation.transition.target.Cards);
                var candidate = cardViewManager.GetCard(operation.candidate);
                var index = operation.index;
                OnPlayerCandidateOperation(new CardDeckOperationWrapper { targetDeck = targetDeck, candidate = candidate, index = index, operation = operation});
            }
            else
            {
                operation.Refuse();
            }
        }

        public void SetBoardIcon(Sprite icon)
        {
            boardIcon.sprite = icon;
            // Unity's implicit bool conversion hides the image when the sprite is null.
            boardIcon.enabled = icon;
        }

        public void StopCardDrag()
        {
            cardDeckManager.StopCardDrag();
        }

        /// <summary>
        /// This is an iterator, so both argument checks run on the first MoveNext, not at call
        /// time. The chosen card flips through a sequence of faces and lands on the chosen one;
        /// then its real content is filled in.
        /// </summary>
        public IEnumerator AnimateGameDeckDeal(CardBundle bundle, Card.Model.Card chosen, float minValue = float.MinValue, float maxValue = float.MaxValue)
        {
            // The check uses the transform's children, not the deck's card list.
            if (gameDeck.transform.childCount == 0)
            {
                throw new InvalidOperationException("The game deck is empty");
            }

            var chosenView = cardViewManager.GetCardView(chosen);
            if (!chosenView || !gameDeck.ContainsCard(chosenView))
            {
                throw new ArgumentException("The chosen card " + chosen.name + " is not contained in the game deck");
            }

            gameDeck.ShowBack = true;


            // The cached lists are reused across calls instead of being allocated each time.
            sprites.Clear();
            texts.Clear();

            switch (bundle.ThumbnailType)
            {
                case CardThumbnailType.Text:
                    // A card's valueText is used when it is non-empty; otherwise the card's name
                    // is localized.
                    string chosenText = string.IsNullOrEmpty(chosen.valueText) ? LegacyLocalizationManager.Get(chosen.name) : chosen.valueText;
                    cards.Clear();
                    // With two or fewer bundle cards, a random deck of 5 within [minValue,
                    // maxValue] is requested, passing the cached list as a buffer. Otherwise every
                    // bundle card is used. The chosen card is then appended last.
                    cards = bundle.Cards.Count <= 2 ? bundle.GetRandomDeck(5, cards, minValue, maxValue).ToList() : bundle.Cards.ToList();
                    cards.Add(chosen);

                    foreach (var card in cards)
                    {
                        string text = string.IsNullOrEmpty(card.valueText) ? LegacyLocalizationManager.Get(card.name) : card.valueText;
                        texts.Add(text);
                    }

                    yield return chosenView.FlipAnimation(texts, chosenText);
                    break;

                case CardThumbnailType.Image:
                    // Every bundle icon is used; the chosen icon is passed separately as the final
                    // face.
                    bundle.Cards.ForEach((c) => sprites.Add(c.icon));

                    yield return chosenView.FlipAnimation(sprites, chosen.icon);
                    break;

                case CardThumbnailType.Audio:
                    // Only the first bundle card's icon is shown, so the bundle must contain at
                    // least one card.
                    sprites.Add(bundle.Cards[0].icon);
                    yield return chosenView.FlipAnimation(sprites, chosen.icon);
                    break;
            }

            // After a short pause, PopulateCardView replaces the flip faces with the chosen card's
            // real content.
            yield return new WaitForSeconds(0.1f);
            cardViewManager.PopulateCardView(chosen, chosenView);
            gameDeck.ShowBack = false;
            // This relies on enum order: Automatic and every mode after it enable verification.
            gameDeck.ShowVerification = chosen.verificationMode >= CardVerificationMode.Automatic;
        }


        public IEnumerator AnimatePlayerDeckOut()
        {
            var t = playerDeck.transform;
            var origin = playerDeck.transform.position;
            var target = playerDeckOriginalPosition;
            // Twice the orthographic size is one screen height, so a size of 5 puts the deck at y
            // = -10.
            target.y = -Camera.main.orthographicSize * 2;
            
            // The sound plays only when there are cards to see and the deck actually has to move.
            if(playerDeck.CardCount > 0 && Vector3.Distance(origin, target) > float.Epsilon)
                SoundMgr.PlaySoundOnCam(settings.audioDeckMove);
            
            yield return AnimationUtils.Move(t, origin, target, 0.8f, Ease.InQuad, Ease.InQuad, true);
        }
        
        public IEnumerator AnimatePlayerDeckIn()
        {
            var t = playerDeck.transform;
            var origin = playerDeck.transform.position;
            var target = playerDeckOriginalPosition;
            
            if(playerDeck.CardCount > 0 && Vector3.Distance(origin, target) > float.Epsilon)
                SoundMgr.PlaySoundOnCam(settings.audioDeckMove);
            
            yield return AnimationUtils.Move(t, origin, target, 0.8f, Ease.OutQuad, Ease.OutQuad, true);
        }

        /// <summary>
        /// Each card's view is created and added to the game deck, then turned face down or up
        /// according to showBack.
        /// </summary>
        public void CreateGameDeck(List<Card.Model.Card> cards, bool showBack = true)
        {
            foreach (var c in cards)
            {
                var cardView = cardViewManager.CreateCardView(c);
                gameDeck.AddCard(cardView);
                cardView.ShowBack = showBack;
            }
        }

        public void DestroyGameDeck()
        {
            // The loop runs over a copy, so it is unaffected if destroying a view changes
            // gameDeck.Cards.
            foreach (var cardView in gameDeck.Cards.ToList())
            {
                cardViewManager.DestroyCardView(cardView);
            }
        }

        public void CreatePlayerDeck(List<Card.Model.Card> cards)
        {
            foreach (var c in cards)
            {
                var cardView = cardViewManager.CreateCardView(c);
                playerDeck.AddCard(cardView);
            }
        }

        public void DestroyPlayerDeck()
        {
            // This also iterates a copy of the deck's cards, for the same reason as
            // DestroyGameDeck.
            foreach (var cardView in playerDeck.Cards.ToList())
            {
                cardViewManager.DestroyCardView(cardView);
            }
        }
        [Serializable]
        public class Settings
        {
            public AudioClip audioDeckMove;
        }

        /// <summary>
        /// Listeners get card models while the original operation is kept, so Accept and Refuse
        /// still reach the deck manager.
        /// </summary>
        public class CardDeckOperationWrapper
        {
            public CardDeckOperation operation;
            public IEnumerable<Card.Model.Card> targetDeck;
            public Card.Model.Card candidate;
            public int index;

            public void Accept()
            {
                operation.Accept();
            }

            public void Refuse()
            {
                operation.Refuse();
            }
        }

        public delegate void CardDeckOperationEvent(CardDeckOperationWrapper operation);

        #region Cached references

        /// <summary>
        /// This list is not readonly because the Text branch of AnimateGameDeckDeal replaces it
        /// with a new list.
        /// </summary>
        private List<Card.Model.Card> cards = new List<Card.Model.Card>();
        private readonly List<Sprite> sprites = new List<Sprite>();
        private readonly List<string> texts = new List<string>();

        #endregion
    }
}
