using System;

namespace TalreLin.School.Core.Curriculum
{
    /// <summary>
    /// Goals of a session, as saved in the curriculum asset.
    /// </summary>
    [Serializable]
    public class SessionGoals
    {
    }
}
