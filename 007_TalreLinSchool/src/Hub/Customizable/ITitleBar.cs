/*
 * Title bar that is initialized with icon sprites and refreshed from chapter, theme and session
 * ids.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Hub.Customizable
{
    public interface ITitleBar
    {
        void Init(List<Sprite> icons);
        void Refresh(int chapterId, int themeInChapterId, int sessionInThemeId);
    }
}
