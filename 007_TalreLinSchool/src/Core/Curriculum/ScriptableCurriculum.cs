using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Core.Curriculum
{
    /// <summary>
    /// The curriculum asset a product holds: its chapters, their themes, sessions and activities, with the flat lists of
    /// every theme and session in curriculum order. The asset keeps only the tree; the links up it and the flat lists are
    /// made when it is loaded.
    /// </summary>
    [CreateAssetMenu(menuName = "TalreLin/School/Create ScriptableCurriculum", fileName = "Curriculum")]
    public class ScriptableCurriculum : ScriptableObject, ICurriculum
    {
        [SerializeField]
        bool patchSessionIndex;

        [SerializeReference]
        List<IChapterInfo> chapters = new List<IChapterInfo>();

        readonly List<IThemeInfo> themes = new List<IThemeInfo>();
        readonly List<ISessionInfo> sessions = new List<ISessionInfo>();

        public bool PatchSessionIndex
        {
            get { return patchSessionIndex; }
        }

        public List<IChapterInfo> Chapters
        {
            get { return chapters; }
        }

        public List<ISessionInfo> Sessions
        {
            get { return sessions; }
        }

        public List<IThemeInfo> Themes
        {
            get { return themes; }
        }

        public void Add(IChapterInfo chapter)
        {
            chapter.Curriculum = this;
            chapters.Add(chapter);
        }

        public void Add(IThemeInfo themeInfo)
        {
            themes.Add(themeInfo);
        }

        public void Add(ISessionInfo sessionInfo)
        {
            sessions.Add(sessionInfo);
        }

        void OnEnable()
        {
            var loaded = new List<IChapterInfo>(chapters);
            chapters.Clear();
            themes.Clear();
            sessions.Clear();
            foreach (var chapter in loaded)
            {
                Add(chapter);
                foreach (ThemeInfo theme in chapter.Themes)
                {
                    theme.Chapter = chapter;
                    Add(theme);
                    foreach (SessionInfo session in theme.Sessions)
                    {
                        session.theme = theme;
                        Add(session);
                        foreach (ActivityInfo activity in session.Activities)
                        {
                            activity.Session = session;
                        }
                    }
                }
            }
        }
    }
}
