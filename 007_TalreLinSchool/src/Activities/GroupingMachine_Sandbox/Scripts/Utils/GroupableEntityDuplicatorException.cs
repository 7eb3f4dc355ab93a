/*
 * Defines an exception type that passes its message, and optionally a causing exception, straight
 * to the base Exception.
 */
using System;

namespace TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Utils
{
    public class GroupableEntityDuplicatorException : Exception
    {
        public GroupableEntityDuplicatorException(string message) : base(message) { }
        /// <summary>
        /// The cause becomes InnerException, so the underlying failure stays reachable when this is
        /// caught.
        /// </summary>
        public GroupableEntityDuplicatorException(string message, Exception innerException) : base(message, innerException) { }
    }
}
