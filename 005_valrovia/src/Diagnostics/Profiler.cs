/*
 * Static entry point that holds at most one profiling session at a time. BeginSession creates the
 * session, with a console reporter by default, and throws if one is already open. The sample
 * calls, Current and EndSession all forward to the stored session, so calling them while none
 * exists throws a NullReferenceException.
 */
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace VALROVIA.Diagnostics {
    public static class Profiler {

        public static bool Running => session != null;

        public static IProfilingSession Session => session;
        /// <summary>
        /// Null once the session's root sample has ended.
        /// </summary>
        public static ProfilingSample Current => session.Current; 

        private static IProfilingSession session;
        
        public static IProfilingSession BeginSession(IProfilingReporter reporter, int capacity = 10, int preallocation = 0) {
            if (session != null) {
                throw new InvalidOperationException("A profiling session already exists");
            }

            var sessionProf = new ProfilingSession(reporter, capacity, preallocation);
            session = sessionProf;

            return sessionProf;
        }
        /// <summary>
        /// Defaults preallocation to 0, unlike the session constructor's default of 10.
        /// </summary>
        public static IProfilingSession BeginSession(int capacity = 10, int preallocation = 0) {
            return BeginSession(new ProfilingConsoleReporter(), capacity, preallocation);
        }
        /// <summary>
        /// Disposing the session also ends its root sample, reports it and disposes the reporter.
        /// </summary>
        public static void EndSession() {
            session.Dispose();
            session = null;
        }
        public static IProfilingSampleHandler BeginSample(string name) {
            return session.BeginSample(name);
        }
        public static void EndSample() {
            session.EndSample();
        }
    }
}
