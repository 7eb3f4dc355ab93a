/*
 * Holds a designer-set palette of edge colours addressed by index, plus one neutral colour. Label
 * colours are the same as edge colours.
 */
using TalreLin.School.Activities.StatSandbox.ObjectData;
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Activities.StatSandbox
{
    public class StatLooks : MonoBehaviour
    {
        [SerializeField] List<Color32> m_LEdgeColor = new List<Color32>();
        [SerializeField] Color32 m_NeutralColor = Color.white;
        public int Count { get { return m_LEdgeColor.Count; } }
        public Color32 NeutralColor { get { return m_NeutralColor; } }

        public Color32 GetEdgeColor(int idx)
        {
            // Valid indices run from 0 to Count - 1. Anything else, including an empty palette,
            // throws rather than returning a fallback colour.
            if (0 <= idx && idx < m_LEdgeColor.Count) return m_LEdgeColor[idx];
            throw new System.ArgumentOutOfRangeException("idx");
        }

        public Color32 GetLabelColor(int idx)
        {
            return GetEdgeColor(idx);
        }
    }
}
