/*
 * Resolves achievement names to Achievement assets under the Resources folder.
 */
using UnityEngine;
using VALROVIA.Achievements;

namespace TalreLin.School.Core.Achievements.Adapter
{
    public class AchievementResourceLoader : IAchievementLoader, IPrioritizable
    {
        /// <summary>
        /// Supports accepts every name, so this loader can handle any resource string it is
        /// offered.
        /// </summary>
        public int Priority => -1;

        public bool Supports(string achievementResource)
        {
            return true;
        }

        /// <summary>
        /// Names are normalized before loading: Foo becomes Achievements/Ach_Foo, Ach_Foo becomes
        /// Achievements/Ach_Foo, and Achievements/Foo is left as it is. A missing asset raises
        /// ArgumentException.
        /// </summary>
        public IAchievement Load(string resource)
        {
            if (!resource.StartsWith("Ach_") && !resource.StartsWith("Achievements/"))
            {
                resource = "Ach_" + resource;
            }

            if (!resource.StartsWith("Achievements/"))
            {
                resource = "Achievements/" + resource;
            }

            var rsrc = Resources.Load<Achievement>(resource);
            if (rsrc == null)
            {
                throw new System.ArgumentException("Achievement resource " + resource + " not found");
            }

            rsrc.DontUnload = false;
            return rsrc;
        }
    }

}
