using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Activities.Calligraphy_Quiz.Scripts
{
    /// <summary>
    /// The normalised placements (0..1 in the container) of a layout: its cards side by side in the middle band, and the
    /// two side walls that hold the decorations.
    /// </summary>
    public class LayoutMgr
    {
        private readonly List<Rect> m_Placement = new List<Rect>();
        private readonly List<Rect> m_DecoPlacement = new List<Rect>();

        /// <summary>
        /// Layout n has n cards (at least one).
        /// </summary>
        public LayoutMgr(int _layout)
        {
            int count = Mathf.Max(1, _layout);
            float width = 0.6f / count;
            for (int i = 0; i < count; i++)
            {
                m_Placement.Add(new Rect(0.2f + i * width, 0.1f, width, 0.8f));
            }
            m_DecoPlacement.Add(new Rect(0f, 0.1f, 0.2f, 0.8f));
            m_DecoPlacement.Add(new Rect(0.8f, 0.1f, 0.2f, 0.8f));
        }

        public List<Rect> GetPlacement()
        {
            return m_Placement;
        }

        public List<Rect> GetDecoPlacement()
        {
            return m_DecoPlacement;
        }

        /// <summary>
        /// Puts the object under the parent, stretched over the normalised rectangle of it, at depth z.
        /// </summary>
        public static RectTransform AddRectTransform(ref GameObject _go, Rect _normRect, RectTransform _parent, float _z = 0)
        {
            RectTransform rect = _go.GetComponent<RectTransform>();
            if (rect == null)
            {
                rect = _go.AddComponent<RectTransform>();
            }
            rect.SetParent(_parent, false);
            rect.anchorMin = _normRect.min;
            rect.anchorMax = _normRect.max;
            rect.offsetMin = Vector2.zero;
            rect.offsetMax = Vector2.zero;
            rect.localPosition = new Vector3(rect.localPosition.x, rect.localPosition.y, _z);
            return rect;
        }
    }
}
