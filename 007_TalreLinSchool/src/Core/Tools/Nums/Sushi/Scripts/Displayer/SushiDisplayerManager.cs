/*
 * Activates the child displayers whose type matches the chosen type and deactivates the rest,
 * handing out the matching one as the current displayer; the serialized type is applied lazily on
 * first access.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer
{
    /// <summary>
    /// Shows one of the sushi's representations (its displayer children) and hides the others.
    /// </summary>
    public class SushiDisplayerManager : MonoBehaviour
    {
        [SerializeField] private SushiDisplayerType displayerType;

        private SushiDisplayerBase currentDisplayer;

        public SushiDisplayerBase CurrentDisplayer
        {
            get
            {
                // Chosen the first time, or again once that displayer is destroyed; stays null
                // when no child has the type.
                if (currentDisplayer == null)
                {
                    SetDisplayer(displayerType);
                }
                return currentDisplayer;
            }
        }

        public void SetDisplayer(SushiDisplayerType displayerType)
        {
            this.displayerType = displayerType;
            // Inactive children are included so a hidden displayer can be brought back; with
            // several of one type, the last found becomes current.
            foreach (var displayer in GetComponentsInChildren<SushiDisplayerBase>(true))
            {
                bool current = displayer.DisplayerType == displayerType;
                displayer.gameObject.SetActive(current);
                if (current)
                {
                    currentDisplayer = displayer;
                }
            }
        }
    }
}
