using System;
using System.Collections.Generic;

namespace TalreLin.Analytics.AmplitudeWeb
{
    /// <summary>
    /// The analytics events not sent yet are kept in the app storage under "amplitudeQueue".
    /// </summary>
    public static class AmplitudeWebUnsentEventStorer
    {
        /// <summary>
        /// The saved queue: one JSON event per entry, oldest first.
        /// </summary>
        [Serializable]
        public class State
        {
            public List<string> events = new List<string>();
        }
    }
}
