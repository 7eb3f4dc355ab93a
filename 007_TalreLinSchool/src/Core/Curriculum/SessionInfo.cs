/*
 * A serializable session node that holds its name, goals, a back-reference to its theme and a
 * polymorphically serialized list of activities. The curriculum is reached through the theme, so
 * the theme must be set first. Add and Remove keep each activity's Session link matched to this
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using TalreLin.School.Sequencer;

namespace TalreLin.School.Core.Curriculum
{
	[System.Serializable]
	public class SessionInfo : ISessionInfo, ICurriculumNode
	{
		[SerializeReference]
		public ThemeInfo theme;
		
		[SerializeField]
		string name;

		[SerializeField]
		SessionGoals sessionGoals;

		[SerializeReference]
		List<IActivityInfo> activities;

		public override string ToString()
		{
			var builder = new StringBuilder();
			builder.Append("Session_");
			builder.Append(this.GetHumanIndexPath());
			return builder.ToString();
		}

		public ICurriculum Curriculum
		{
			get { return Theme.Curriculum; }
		}

		public IThemeInfo Theme
		{
			get { return theme; }
		}

		public string Name
		{
			get { return name; }
		}

		public int Index
		{
			get { return this.GetIndex(); }
		}

		public SessionGoals SessionGoals
		{
			get { return sessionGoals; }
			set
			{
				sessionGoals = value;
			}
		}

		public List<IActivityInfo> Activities
		{
			get { return activities; }
		}

		public SessionInfo(string name)
		{
			this.name = name;
		}

		public void Add(ActivityInfo activity)
		{
			// The constructor leaves the list null, so it is created on first Add.
			if(activities == null)
			{
				activities = new List<IActivityInfo>();
			}
			activities.Add(activity);
			activity.Session = this;
		}

		public void Remove(ActivityInfo activity)
		{
			activities.Remove(activity);
			// The link is cleared even when the activity was not in the list.
			activity.Session = null;
		}


		virtual public int GetGlobalIndex() {
			var sessionIndex = Curriculum.Sessions.IndexOf(this);
			// For the third session (position 2), this returns 2 when patched and 3 otherwise; a
			// session missing from the list yields -1 or 0.
			if (Curriculum.PatchSessionIndex) {
				return sessionIndex;
			} else {
				return sessionIndex + 1;
			}
		}
	}
}
