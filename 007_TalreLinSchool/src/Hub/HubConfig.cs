using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Hub
{
    /// <summary>
    /// How a product's hub shows its sessions and themes.
    /// </summary>
    [Serializable]
    public class HubConfig
    {
        public bool displayStartedAtLevel;
        public bool ShowProfThemes;
        public bool displayBothNamesInSessionList;
        public bool childrenSeeSessionNumberFromBeginning;
        public List<Sprite> startedAtLevelSprites = new List<Sprite>();
    }
}
