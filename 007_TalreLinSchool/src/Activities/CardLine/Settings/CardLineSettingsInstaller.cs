/*
 * Binds every settings object from the assigned CardLineSettings asset into the Zenject container,
 * each as a single instance.
 */
using UnityEngine;
using Zenject;
using VALROVIA.Core;

using TalreLin.Entities.Attributes;
using TalreLin.School.Activities.CardLine.Card.Model;
using TalreLin.School.Activities.CardLine.Card.View;
using TalreLin.School.Activities.CardLine.Card.View.Painter;
using TalreLin.School.Activities.CardLine.Card.View.Preview;
using TalreLin.School.Activities.CardLine.CardLine;
using TalreLin.School.Activities.CardLine.Game;
using TalreLin.School.Activities.CardLine.Game.Level;
using TalreLin.School.Activities.CardLine.Game.Level.View;
using TalreLin.School.Activities.CardLine.Quiz;
using TalreLin.School.Activities.CardLine.Card.View.Deck;

namespace TalreLin.School.Activities.CardLine.Settings
{
	public class CardLineSettingsInstaller : MonoInstaller
	{

		#region Inspector Values

			[SerializeField]
			CardLineSettings settings;

		#endregion

		public override void InstallBindings ()
		{
			// Each object is bound under its concrete runtime type, such as CardLineQuiz.Settings,
			// so components inject exactly their own settings class.
			foreach (object setting in settings.GetSettings())
			{
				Container
					.Bind(setting.GetType())
					.FromInstance(setting)
					.AsSingle();
			}

		}

	}

}
