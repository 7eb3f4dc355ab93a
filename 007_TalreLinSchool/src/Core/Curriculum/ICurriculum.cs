    /*
     * Root of the curriculum tree, with three Add overloads for chapters, themes and sessions,
     * three matching lists, and a PatchSessionIndex flag.
     */
    using System.Collections.Generic;

namespace TalreLin.School.Core.Curriculum
{
    
    public interface ICurriculum
    {
        bool PatchSessionIndex { get; }
        void Add(IChapterInfo chapter);
        void Add(IThemeInfo themeInfo);
        void Add(ISessionInfo sessionInfo);

        List<IChapterInfo> Chapters { get; }
        List<ISessionInfo> Sessions { get; }
        List<IThemeInfo> Themes { get; }
    }
}
