/*
 * Asset holding one DrawBoardState, with chainable setters that each assign a value and return the
 * same asset so calls can be strung together.
 */
using TalreLin.School.Core.Views.Tools;
using TalreLin.WogUtils.Core.Model.View.Actions;
using UnityEngine;

namespace TalreLin.School.Core.Tools.DrawBoard
{
	[CreateAssetMenu(fileName = "DrawBoardState", menuName = "TalreLin/School/DrawBoardState")]
	public class DrawBoardStateAsset : ScriptableObject
	{
		public DrawBoardState state;

		public DrawBoardStateAsset SetName(string name)
		{
			this.name = name;
			return this;
		}

		public DrawBoardStateAsset SetState(DrawBoardState state)
		{
			this.state = state;
			return this;
		}
	}
}
