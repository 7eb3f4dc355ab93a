/*
 * A chapter node holding its themes, adding a setter to the inherited Curriculum back-reference.
 */
using System.Collections.Generic;

namespace TalreLin.School.Core.Curriculum
{
    public interface IChapterInfo : IIndexedCurriculumNode 
    {
        List<IThemeInfo> Themes { get; }
        ICurriculum Curriculum { get; set; }
    }
}
