/*
 * Describes one activity as an indexed curriculum node: its owning session, name, configuration
 * name, advancement level, tool type, tracking flag, achievement strings and sandbox question
 * data.
 */
using System.Collections.Generic;

namespace TalreLin.School.Core.Curriculum
{
    public interface IActivityInfo : IIndexedCurriculumNode
    {
        ISessionInfo Session { get; }
        string Name { get; }
        string ConfigurationName { get; }
        ActivityAdvancementType AdvancementType { get; }
        ActivityToolType ToolType { get; }
        bool TrackingDisabled { get; }

        List<string> Achievements { get; }

        // Specific values :
        SandboxQuestions SandboxQuestions { get; }
    }
}
