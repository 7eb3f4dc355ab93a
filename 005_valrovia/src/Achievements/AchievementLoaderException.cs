/*
 * Raised when an achievement resource cannot be loaded. Both constructors put the resource name in
 * front of "was not found".
 */
using System;

namespace VALROVIA.Achievements
{

    public class AchievementLoaderException : Exception
    {

        public AchievementLoaderException(string resource, Exception inner) : base(resource + " was not found", inner)
        {
        }

        public AchievementLoaderException(string resource, string message) : base(resource + " was not found: " + message)
        {
        }

    }

}
