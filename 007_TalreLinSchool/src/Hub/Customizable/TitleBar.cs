using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Hub.Customizable
{
    /// <summary>
    /// A hub screen's title bar: the numbers of the chapter, theme and session shown (counted from 1), with the icon of
    /// the chapter's level.
    /// </summary>
    public class TitleBar : MonoBehaviour, ITitleBar
    {
        [SerializeField] private Text title;
        [SerializeField] private Image icon;

        private List<Sprite> icons = new List<Sprite>();

        public void Init(List<Sprite> icons)
        {
            this.icons = icons;
        }

        public void Refresh(int chapterId, int themeInChapterId, int sessionInThemeId)
        {
            title.text = (chapterId + 1) + "." + (themeInChapterId + 1) + "." + (sessionInThemeId + 1);
            icon.sprite = chapterId < icons.Count ? icons[chapterId] : null;
        }
    }
}
