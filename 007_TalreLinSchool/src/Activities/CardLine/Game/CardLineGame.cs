/*
 * Runs the card line's levels in an endless loop. Start loads any saved progress, subscribes to
 * card refusals and launches the Play coroutine. Each round takes the current level's settings,
 * shows the level with full hearts, and waits for the card line's play session to end. A won
 * session advances the level and saves it, unless the last level is already reached. After a
 * one-second pause the session is stopped and the loop starts again, while each refusal in between
 * lowers the hearts shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TalreLin.AccountServices.Utilities;
using TalreLin.School.Activities.CardLine.Card.Model;
using TalreLin.School.Activities.CardLine.CardLine;
using TalreLin.School.Activities.CardLine.Game.Level.View;
using TalreLin.School.Activities.CardLine.View.Heart;
using UnityEngine;
using VALROVIA.Persistence;
using Zenject;

namespace TalreLin.School.Activities.CardLine.Game
{
    /// <summary>
    /// The card line's level mode: each level is a play session of its cards, with a life (heart) lost per refused card.
    /// A level won moves on to the next one, saved in the profile under "CardLineGameLevel"; a level lost (no life left,
    /// or its time out) is played again.
    /// </summary>
    public class CardLineGame : MonoBehaviour
    {
        public const string StorageKey = "CardLineGameLevel";

        /// <summary>
        /// Saved progress of the level mode.
        /// </summary>
        [Serializable]
        public class State
        {
            public int level;
        }

        [Serializable]
        public class Level
        {
            public string cardType = "Noom";
            public int cardCount = 5;
            public float minValue = 1;
            public float maxValue = 5;
            public float time;
        }

        [Serializable]
        public class Settings
        {
            public int lives = 3;
            public List<Level> levels = new List<Level>();
        }

        [Inject(Id = "Profile")]
        private IFullDataStorage dataStorage;
        [Inject]
        private CardManager cardManager;
        [Inject]
        private Settings settings;
        [SerializeField]
        private CardLineManager cardLine;
        [SerializeField]
        private HeartCounterView hearts;
        [SerializeField]
        private LevelViewSystem levelView;

        /// <summary>
        /// With no saved key, play starts from level 0.
        /// </summary>
        private State state = new State();

        public int CurrentLevel => state.level;

        private void Start()
        {
            if (dataStorage.HasKey(StorageKey))
            {
                state = dataStorage.GetSafe<State>(StorageKey);
            }
            cardLine.OnCardRefused += OnCardRefused;
            StartCoroutine(Play());
        }

        private void OnDestroy()
        {
            // Pairs with the subscription in Start, so the card line stops calling into this
            // destroyed component.
            cardLine.OnCardRefused -= OnCardRefused;
        }

        private IEnumerator Play()
        {
            bool levelUp = false;
            while (true)
            {
                // The index is clamped to the last entry, so a saved level 7 with 5 levels plays
                // levels[4]; an empty list throws here.
                Level level = settings.levels[Mathf.Min(state.level, settings.levels.Count - 1)];
                // levelUp holds the previous session's result and is false on the first pass.
                levelView.ShowLevel(state.level, levelUp);
                hearts.SetHeartCount(settings.lives, true);
                yield return cardLine.StartPlaySession(cardManager.LoadCardBundle(level.cardType), level.cardCount, level.minValue, level.maxValue, settings.lives, level.time);
                levelUp = cardLine.SessionWon;
                // On the last level a win replays it unchanged; with 3 levels, a won level 2 stays
                // 2 and nothing is saved.
                if (levelUp && state.level < settings.levels.Count - 1)
                {
                    state.level++;
                    dataStorage.Set(StorageKey, state);
                }
                yield return new WaitForSeconds(1f);
                yield return cardLine.StopPlaySession();
            }
        }

        private void OnCardRefused()
        {
            // The count comes from the card line's refusals, so 3 lives with 1 refusal shows 2
            // hearts.
            hearts.SetHeartCount(settings.lives - cardLine.Refusals, true);
        }
    }
}
