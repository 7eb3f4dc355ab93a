/*
 * Settings asset that gathers each card line component's Settings object in one place. GetSettings
 * hands them to CardLineSettingsInstaller, which binds each one for injection.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;



using TalreLin.Entities.Attributes;
using TalreLin.School.Activities.CardLine.CardLine;
using TalreLin.School.Activities.CardLine.Card.Model;
using TalreLin.School.Activities.CardLine.Card.View.Deck;
using TalreLin.School.Activities.CardLine.Card.View;
using TalreLin.School.Activities.CardLine.Card.View.Painter;
using TalreLin.School.Activities.CardLine.Card.View.Preview;
using TalreLin.School.Activities.CardLine.Quiz;
using TalreLin.School.Activities.CardLine.Game;
using TalreLin.School.Activities.CardLine.Game.Level.View;

namespace TalreLin.School.Activities.CardLine.Settings
{
	[CreateAssetMenu(fileName = "CardLineSettings", menuName = "We Want To Create/CardLine/Settings")]
	public class CardLineSettings : ScriptableObject
	{
		
		#region Inspector Values
			
			public CardLineGame.Settings cardLineGameSettings;
			public CardLineViewManager.Settings cardLineViewSettings;
			public CardLineQuiz.Settings cardLineQuizSettings;
			public CardViewManager.Settings cardViewManagerSettings;
			public CardView.Settings cardViewSettings;
			public LevelViewSystem.Settings levelViewSystemSettings;
			public CardDeck.Settings cardDeckSettings;

		#endregion

		/// <summary>
		/// Lazily yields all seven settings objects, reading the fields at enumeration time. Every
		/// field must be assigned, because the installer calls GetType on each yielded value and a
		/// null would throw.
		/// </summary>
		public IEnumerable<object> GetSettings ()
		{
			yield return cardLineGameSettings;
			yield return cardLineQuizSettings;
			yield return cardLineViewSettings;
			yield return cardViewSettings;
			yield return cardDeckSettings;
			yield return cardViewManagerSettings;
			yield return levelViewSystemSettings;
		}

	}
}
