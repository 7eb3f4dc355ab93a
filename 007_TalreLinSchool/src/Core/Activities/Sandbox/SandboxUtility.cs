/*
 * Computes star ratings and builds the sandbox entries for the lab screen. Stars come from the
 * share of accomplished achievements, or from a stay-time flag when there are none. The lab list
 * comes from a product text resource: each line that does not start with "#" holds
 * whitespace-separated tokens. The first token is the sandbox name and each following token is a
 * config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Products;
using UnityEngine;
using VALROVIA.Achievements;
using Zenject;

namespace TalreLin.School.Core.Activities.Sandbox
{
	public static class SandboxUtility
	{
		private const string ShownSandboxesConfigPath = "LD/LDSandboxesShownInListLabScreen";
		private const string IgnoreLabScreenSandboxLinePrefix = "#";

		public static int GetStarsFromAchievements(int achievements, int achievementsAccomplished, bool noAchievementStar, float twoStarsProgressionThreshold, float threeStarsProgressionThreshold)
		{
			int stars = 0;
			// With no achievements the result is either 3 or 0, never 1 or 2.
			if( 0 == achievements)
			{
				if(noAchievementStar)
				{
					stars = 3;
				}
			}
			else
			{
				// With the defaults, 4 of 4 gives 1.0 and 3 stars, 3 of 4 gives 0.75 and 2 stars,
				// 1 of 4 gives 0.25 and 1 star, and 0 gives 0.
				float progression = Mathf.Clamp01(achievementsAccomplished / (float)achievements) ;
				if (progression >= threeStarsProgressionThreshold)
				{
					stars = 3;
				}
				else if (progression >= twoStarsProgressionThreshold)
				{
					stars = 2;
				}
				else if (progression > 0)
				{
					stars = 1;
				}
			}
			return stars;
		}

		public static IEnumerable<ActivityInfo> GetLabScreenSandboxActivityInfos(IProductResourceLoader resourceLoader)
		{
			List<string> activityNamesInList = resourceLoader.Load<TextAsset>("sandboxes", false).text
				.Split(new[]{'\n','\r'}, StringSplitOptions.RemoveEmptyEntries).ToList();

			List<List<string>> sandboxConfigLists = new List<List<string>>();
			List<ActivityInfo> sandboxInfos = new List<ActivityInfo>();
			// If this resource is missing, the list stays empty and the method returns no entries.
			TextAsset sandboxesShownInLabScreen = resourceLoader.LoadProduct<TextAsset>(ShownSandboxesConfigPath, false);
			if(null != sandboxesShownInLabScreen)
			{
				// Splitting on both '\n' and '\r' while removing empty entries drops blank lines
				// and handles CRLF endings.
				sandboxConfigLists = sandboxesShownInLabScreen.text.Split(new[]{'\n','\r'}, StringSplitOptions.RemoveEmptyEntries)
					.Where(line => false == line.StartsWith(IgnoreLabScreenSandboxLinePrefix))
					.Select(line => line.Split(new[]{' ','\t'}, StringSplitOptions.RemoveEmptyEntries).ToList()).ToList();
			}

			foreach(List<string> sandboxConfigList in sandboxConfigLists)
			{
				// A line holding only spaces or tabs splits into no tokens and is skipped.
				if(sandboxConfigList.Any())
				{
					string sandboxName = sandboxConfigList[0];
					// A line "lab a b" yields two entries, a line with only a name yields none,
					// and every entry has tracking disabled.
					sandboxInfos.AddRange(
						sandboxConfigList.Skip(1)
							.Select(config => new ActivityInfo(sandboxName, config, ActivityAdvancementType.Basic, ActivityToolType.Sandbox, ActivityTrackingMode.Disabled)));
					activityNamesInList.Remove(sandboxName);
				}
			}

			return sandboxInfos;
		}
	}
}
