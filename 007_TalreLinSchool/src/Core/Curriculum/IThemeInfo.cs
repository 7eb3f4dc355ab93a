/*
 * A theme node with a name, its chapter and chapter index, a RootIndex alongside Index, and its
 * sessions.
 */
using System.Collections.Generic;

namespace TalreLin.School.Core.Curriculum
{
    public interface IThemeInfo : IIndexedCurriculumNode
    {
        int RootIndex { get; }
        string Name { get; }
        int ChapterIndex { get; }
        List<ISessionInfo> Sessions { get; }
        IChapterInfo Chapter { get; }
    }


}
