/*
 * Serializable settings holding the achievement view prefab, set in the inspector and exposed
 * read-only.
 */
using System;
using UnityEngine;
namespace VALROVIA.Achievements
{
	[Serializable]
	public class AchievementViewSettings
	{

		[SerializeField]
		AchievementView achievementViewPrefab;

		public AchievementView AchievementViewPrefab
		{
			get
			{
				return achievementViewPrefab;
			}
		}
	}

}
