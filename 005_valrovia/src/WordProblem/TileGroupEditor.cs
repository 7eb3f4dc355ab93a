using UnityEngine;

namespace VALROVIA.WordProblem
{
    /// <summary>
    /// The panel shown for a clicked group.
    /// </summary>
    public class TileGroupEditor : MonoBehaviour
    {
        void Awake()
        {
            gameObject.SetActive(false);
        }

        public void Show(ValueTileGroup target)
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
