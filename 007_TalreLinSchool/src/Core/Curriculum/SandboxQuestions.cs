using System;

namespace TalreLin.School.Core.Curriculum
{
    /// <summary>
    /// Questions a sandbox activity asks, as saved in the curriculum asset.
    /// </summary>
    [Serializable]
    public class SandboxQuestions
    {
    }
}
