using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Activities.CardLine.Card.Model;
using TalreLin.School.Utilities;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.CardLine.CardLine
{
    /// <summary>
    /// Runs a play session of the card line: one card of a random deck is dealt face up on the line and the others go to
    /// the player's hand; each hand card dropped into the line is accepted where the line stays ordered and refused
    /// elsewhere. The session is won when the hand is empty, lost when the refusals reach the limit or the time runs out.
    /// </summary>
    public class CardLineManager : MonoBehaviour
    {
        [Serializable]
        public class Settings
        {
            public bool winAudioEnabled = true;
            public AudioClip audioWin;
        }

        [Inject]
        private CardManager cardManager;
        [SerializeField]
        private CardLineViewManager viewManager;
        [SerializeField]
        private Settings settings = new Settings();

        private int refusals;
        private int limit;

        public event Action OnCardRefused;
        public event Func<IEnumerator> OnPlaySessionWin;

        public bool PlaySession { get; private set; }
        public bool SessionWon { get; private set; }
        public int Refusals => refusals;
        public Settings CardLineSettings => settings;

        public IEnumerator StartPlaySession(CardBundle bundle, int count, float min, float max, int limit, float time)
        {
            PlaySession = true;
            SessionWon = false;
            refusals = 0;
            this.limit = limit;
            bundle = cardManager.SetCardBundle(bundle);
            List<Card.Model.Card> deck = cardManager.GetRandomDeck(count, null, min, max);

            viewManager.SetBoardIcon(bundle.Icon);
            viewManager.CreateGameDeck(deck.Take(1).ToList());
            yield return viewManager.AnimateGameDeckDeal(bundle, deck[0], min, max);
            viewManager.CreatePlayerDeck(deck.Skip(1).ToList());
            // A session stopped midway (its caller's coroutine stopped) never reached the -= below.
            viewManager.OnPlayerCandidateOperation -= OnCandidateOperation;
            viewManager.OnPlayerCandidateOperation += OnCandidateOperation;
            yield return viewManager.AnimatePlayerDeckIn();

            float elapsed = 0f;
            while (viewManager.PlayerDeck.CardCount > 0 && refusals < limit && (time <= 0f || elapsed < time))
            {
                elapsed += Time.deltaTime;
                yield return null;
            }
            viewManager.OnPlayerCandidateOperation -= OnCandidateOperation;
            viewManager.StopCardDrag();

            SessionWon = viewManager.PlayerDeck.CardCount == 0;
            if (SessionWon)
            {
                if (settings.winAudioEnabled)
                {
                    SoundMgr.PlaySoundOnCam(settings.audioWin);
                }
                if (OnPlaySessionWin != null)
                {
                    yield return OnPlaySessionWin();
                }
            }
        }

        public IEnumerator StopPlaySession()
        {
            viewManager.StopCardDrag();
            yield return viewManager.AnimatePlayerDeckOut();
            viewManager.DestroyGameDeck();
            viewManager.DestroyPlayerDeck();
            PlaySession = false;
        }

        /// <summary>
        /// A hand card proposed at an index of the line: accepted when the line with it there is in order.
        /// </summary>
        private void OnCandidateOperation(CardLineViewManager.CardDeckOperationWrapper operation)
        {
            var line = operation.targetDeck.ToList();
            line.Insert(operation.index, operation.candidate);
            var view = operation.operation.candidate;
            if (cardManager.IsDeckOrdered(line))
            {
                operation.Accept();
                view.SuccessAnimation();
            }
            else
            {
                operation.Refuse();
                view.FailureAnimation();
                refusals++;
                OnCardRefused?.Invoke();
            }
        }
    }
}
