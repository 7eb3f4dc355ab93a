/*
 * A theme of the curriculum tree, saved with its name, its chapter link and its sessions.
 * Curriculum, Index, RootIndex and ChapterIndex are all read through the chapter link, so they
 * work only once Chapter is set. Index is the theme's place in its chapter's theme list, and
 * RootIndex is its place in the curriculum's flat theme list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Core.Curriculum
{
    /// <summary>
    /// A theme of a chapter, holding its sessions. Indexes are positions in the parent lists.
    /// </summary>
    [System.Serializable]
    public class ThemeInfo : IThemeInfo
    {
        [SerializeField]
        string name;

        [SerializeReference]
        IChapterInfo chapter;

        [SerializeReference]
        List<ISessionInfo> sessions = new List<ISessionInfo>();

        public ICurriculum Curriculum
        {
            get { return chapter.Curriculum; }
        }

        public int Index
        {
            // ThemeInfo does not override Equals, so IndexOf matches this very object; a theme
            // missing from the list gives -1.
            get { return chapter.Themes.IndexOf(this); }
        }

        public int RootIndex
        {
            get { return Curriculum.Themes.IndexOf(this); }
        }

        public string Name
        {
            get { return name; }
        }

        public int ChapterIndex
        {
            get { return chapter.Index; }
        }

        public List<ISessionInfo> Sessions
        {
            get { return sessions; }
        }

        public IChapterInfo Chapter
        {
            get { return chapter; }
            set { chapter = value; }
        }
    }
}
