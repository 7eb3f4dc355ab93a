/*
 * Holds the parameters that CardLineQuiz reads when it starts a round. The defaults are five cards
 * valued 1 to 5, no timer, no rounding, and the bundle's own verification mode.
 */
using Zenject;
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Activities.Quiz;

namespace TalreLin.School.Activities.CardLine.Quiz
{
	
	public class CardLineQuizConfig : ActivityQuizConfig
	{

		public string CardType { get; set; }
		public int CardCount { get; set; }
		public float MinValue { get; set; }
		public float MaxValue { get; set; }
		/// <summary>
		/// Round time in seconds; zero or less hides the timer entirely.
		/// </summary>
		public float Timer { get; set; }
		public bool Round { get; set; }
		public CardVerificationModeOverride VerificationModeOverride { get; set; }

		public CardLineQuizConfig() : base()
		{

			Back = 1;

			CardType = "Noom";
			CardCount = 5;
			MinValue = 1;
			MaxValue = 5;
			Timer = 0f;
			Round = false;
			VerificationModeOverride = CardVerificationModeOverride.AsIs;
		}

	}

}
