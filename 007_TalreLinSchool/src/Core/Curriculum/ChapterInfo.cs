using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Core.Curriculum
{
    /// <summary>
    /// A chapter of the curriculum, holding its themes. Its index is its position in the curriculum's chapters.
    /// </summary>
    [System.Serializable]
    public class ChapterInfo : IChapterInfo
    {
        [SerializeReference]
        List<IThemeInfo> themes = new List<IThemeInfo>();

        public List<IThemeInfo> Themes
        {
            get { return themes; }
        }

        public ICurriculum Curriculum { get; set; }

        public int Index
        {
            get { return Curriculum.Chapters.IndexOf(this); }
        }
    }
}
