/*
 * Keeps the current pen index in a static field that SymmetryOverlay reads, maps that index to a
 * pen size, and widens its own RectTransform at start.
 */
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.GeometryTransformation_Sandbox
{
    public class SymmetryPen : MonoBehaviour
    {
        #region Public Fields
        public static int m_CurrentPen = 0;
        #endregion
        #region Private Methods
        void Start()
        {
            m_CurrentPen = 0;

            RectTransform Rect0 = transform.GetComponent<RectTransform>();
            Vector2 aMin = Rect0.anchorMin;
            Vector2 aMax = Rect0.anchorMax;
            // Sets the anchor width to the anchor height × aspect × 3. Example: anchors y 0.1 to
            // 0.2 on a 1920×1080 screen give 0.1 × 1920 / 1080 × 3 ≈ 0.533.
            aMax.x = aMin.x + (aMax.y - aMin.y) * Screen.width / Screen.height * 3.0f;
            Rect0.anchorMax = aMax;
        }
        #endregion
        #region Public Methods
        public void SetCurrentPen(int i)
        {
            m_CurrentPen = i;
        }
        public static int GetPenSize()
        {
            if (m_CurrentPen == 0)
                return 32;
            if (m_CurrentPen == 1)
                return 8;
            return 1;
        }
        #endregion
    }
}
