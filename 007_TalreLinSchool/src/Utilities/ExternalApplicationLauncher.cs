/*
 * Launch only logs the bundle id and the current platform and then throws NotSupportedException on
 * every call, so callers must be ready to catch it. The nested exception type builds a message
 * naming the bundle id as not found.
 */
using System;
using UnityEngine;

namespace TalreLin.School.Utilities
{
    public class ExternalApplicationLauncher
    {
        public class ExternalApplicationLaunchException : Exception
        {
            public ExternalApplicationLaunchException() : base()
            { }
        
            public ExternalApplicationLaunchException(string bundleId) : base("External App " + bundleId + " not found.")
            { }

            public ExternalApplicationLaunchException(string bundleId, System.Exception inner) : base("External App " + bundleId + " not found.", inner)
            { }
        }
        
        public void Launch(string bundleId)
        {
            Debug.Log(String.Format("Launch external app {0} in platform {1}", bundleId, Application.platform));
            throw new NotSupportedException("LaunchExternal(" + bundleId + ")");
        }
    }
}
