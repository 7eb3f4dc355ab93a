/*
 * A serialized asset, created from the editor's create menu, that holds the prefabs and two shadow
 * colours the hub's screen builders make their lists from.
 */
using UnityEngine;

namespace TalreLin.School.Hub.ScreenCreation
{
    /// <summary>
    /// The prefabs and colours the hub's screen builders make their lists from.
    /// </summary>
    [CreateAssetMenu(menuName = "TalreLin/School/Create HubPresset", fileName = "HubPresset")]
    public class HubPresset : ScriptableObject
    {
        public GameObject mainContainerPrefab;
        public GameObject mainContainerPrefabForSession;
        public GameObject quizGroupContainerPrefab;
        public GameObject sessionWithTitlePrefab;
        public GameObject sessionStarPrefabForSession;
        public GameObject hiddenSession;
        public GameObject smallCardHiddenPrefab;
        public GameObject cardSeparator;
        /// <summary>
        /// Plain colour values set in the inspector; this asset stores them but applies them to
        /// nothing itself.
        /// </summary>
        public Color shadowSession;
        public Color shadowTitle;
    }
}
