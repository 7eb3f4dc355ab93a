/*
 * A session node giving its curriculum and theme, a name, a local Index, a separately computed
 * global index, goals and its activities; Curriculum is redeclared with new, hiding the base
 * member.
 */
using System.Collections.Generic;

namespace TalreLin.School.Core.Curriculum
{
    public interface ISessionInfo : ICurriculumNode
    {
        new ICurriculum Curriculum { get; }
        IThemeInfo Theme { get; }
        string Name { get; }
        int Index { get; }
        int GetGlobalIndex();

        SessionGoals SessionGoals { get; }

        // all activities
        List<IActivityInfo> Activities { get; }
    }
}
