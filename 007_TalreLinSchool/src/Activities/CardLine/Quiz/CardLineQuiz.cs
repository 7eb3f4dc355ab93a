/*
 * Runs a card line quiz round from a CardLineQuizConfig and turns its outcome into quiz answers.
 * ComputeConfig restarts the round through the StartPlaySession coroutine. That coroutine stops
 * any running card line session, loads and adjusts the card bundle, optionally shows the timer,
 * and then waits on cardLine.StartPlaySession. While the session runs, a refused card counts as a
 * wrong answer. A won session plays animEnd and reports a right answer 1.5 seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using VALROVIA.Core.Inputs;
using VALROVIA.Core.Inputs.Binding;
using TalreLin.Core;


using TalreLin.Entities.Attributes;
using TalreLin.Extensions;
using TalreLin.Utility;
using TalreLin.Core.Activities;
using TalreLin.Core.Sandbox;
using TalreLin.School.Core.Activities.Quiz;
using TalreLin.School.Core.Activities.Sandbox;
using TalreLin.School.Core.Localization;
using TalreLin.School.Core.Menus.SuccessfulFeedback;
using TalreLin.School.Activities.CardLine.CardLine;
using TalreLin.School.Activities.CardLine.Card.Model;
using TalreLin.School.Activities.CardLine.Card.View;
using TalreLin.School.Activities.CardLine.Card.View.Painter;
using TalreLin.School.Activities.CardLine.View.Timer;
using Utilities = TalreLin.School.Utilities;

namespace TalreLin.School.Activities.CardLine.Quiz
{
	public class CardLineQuiz : ActivityQuizController<CardLineQuizConfig>
	{

		#region Inspector Values

			[Inject]
			CardManager cardManager;

			[SerializeField]
			[Header("CardLine Dependencies")]
			CardLineManager cardLine;
			[SerializeField]
			TimerView timer;

			[SerializeField]
			FeedbackPlayer animEnd;


			/// <summary>
			/// CardLineSettingsInstaller binds CardLineQuiz.Settings from the settings asset, so
			/// this field can receive that instance when the installer runs in this object's
			/// context.
			/// </summary>
			[Header("Parameters")]

			[Inject(Optional = true)]
			[SerializeField]
			[Tooltip ("Warn: might be overriden or set by injection")]
			Settings settings;

		#endregion

		public override void ComputeConfig(CardLineQuizConfig config)
		{
			// Once the progression is full, no new round starts and the current one is left
			// running.
			if (progressionController.IsFull())
				return;

			base.ComputeConfig(config);
			// Stopping coroutines can cut StartPlaySession off before its own unsubscribe lines
			// run, so the handlers are removed here. Without this, the next round would add them a
			// second time and each refused card would report two wrong answers. This also cancels
			// a pending RightAnswerAsync.
			StopAllCoroutines();
			cardLine.OnCardRefused -= OnCardRefused;
			cardLine.OnPlaySessionWin -= OnPlaySessionWin;
			StartCoroutine(StartPlaySession(config));
		}

		IEnumerator StartPlaySession(CardLineQuizConfig config)
		{
			yield return StopPlaySession();

			var cardType = config.CardType;
			// The card type gets a suffix before loading: "money" becomes "money_kr", and
			// "alphabet" or "time_word" gets "_nb-NO". Other types, such as the default "Noom",
			// load unchanged.
			cardType += (cardType == "money") ? "_kr" : "";
			cardType += (cardType == "alphabet" || cardType == "time_word") ? "_nb-NO" : "";
			
			CardBundle cardBundle = cardManager.LoadCardBundle(cardType);
			int cardCount = config.CardCount;
			float cardMinValue = config.MinValue;
			float cardMaxValue = config.MaxValue;
			float time = config.Timer;

			if (config.Round)
				cardBundle.Round();

			if (config.VerificationModeOverride != CardVerificationModeOverride.AsIs)
				cardBundle.VerificationMode = (CardVerificationMode) (config.VerificationModeOverride - 1);

			if (time > 0f) {
				timer.gameObject.SetActive(time > 0f );
				// SpawnAnimation sets the timer's duration to its own animation length before its
				// first yield, so Run must come after it to restore the round time.
				StartCoroutine(timer.SpawnAnimation(1.0f,time));
				timer.Run(time);
			} else {
				timer.gameObject.SetActive(false);
			}

			cardLine.CardLineSettings.winAudioEnabled = false;
			cardLine.OnCardRefused += OnCardRefused;
			cardLine.OnPlaySessionWin += OnPlaySessionWin;
			yield return cardLine.StartPlaySession(cardBundle, cardCount, cardMinValue, cardMaxValue, int.MaxValue, time);
			cardLine.OnCardRefused -= OnCardRefused;
			cardLine.OnPlaySessionWin -= OnPlaySessionWin;

			if (time > 0f) {
				// Passing false only deactivates the timer, so the same TimerView can run again in
				// the next round.
				yield return timer.StartCoroutine(timer.DestroyAnimation(1.0f,false));
			}
		}


		void OnCardRefused()
		{
			WrongAnswer();
		}

		/// <summary>
		/// Waits one frame before playing animEnd, then reports the right answer after a 1.5 second
		/// delay in a separate coroutine.
		/// </summary>
		IEnumerator OnPlaySessionWin()
		{
			yield return  null;
			animEnd.Play ();
			StartCoroutine(RightAnswerAsync(1.5f));
		}

		IEnumerator RightAnswerAsync (float delay = 1f)
		{
			yield return new WaitForSeconds(delay);
			RightAnswer();
		}

		protected override void WrongAnswer () 
		{ 
			errorNotifier.DisplayError();
			base.WrongAnswer();
		}

		#region Coroutine Pipeline

			IEnumerator StopPlaySession()
			{
				if (cardLine.PlaySession)
				{
					yield return cardLine.StopPlaySession();
				}
			}

		#endregion

		#region Inner Classes, Structs & Enums

			[Serializable]
			public class Settings
			{
				public AudioClip audioSpawnHearts;
			}

		#endregion

	}
}
