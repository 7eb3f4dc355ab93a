/*
 * Holds the thresholds used to turn achievement progress and stay time into stars.
 */
using System;
using TalreLin.School.Core.Curriculum;
using UnityEngine;
using VALROVIA.Achievements;
using Zenject;

namespace TalreLin.School.Core.Activities.Sandbox
{
	[Serializable]
	public class ActivitySandboxSettings
	{
		/// <summary>
		/// Ratios run from 0 to 1, and the stay time is in seconds.
		/// </summary>
		public float threeStarsAchievementProgressionThreshold = 1f;
		public float twoStarsAchievementProgressionThreshold = .75f;
		public float threeStarZeroAchievementStayTime = 2f;
	}
}
