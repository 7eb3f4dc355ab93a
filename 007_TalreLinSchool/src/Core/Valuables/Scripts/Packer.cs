/*
 * Pack_LL places pieces row by row from the top left in a near-square grid of square cells. With a
 * box, positions are world positions centred on the box's bounds. Without one, they are local
 * positions around the parent. Pack runs the layout, then calls its callback at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Core.Valuables.Scripts
{
    /// <summary>
    /// Lays pieces out in a square grid: inside a box when one is given (scaled to their cell with
    /// m_FitScale, down with m_AllowReduce and up with m_AllowFill), else around their parent's
    /// origin, one unit apart.
    /// </summary>
    public class Packer
    {
        public bool m_FitScale = true;
        public bool m_AllowReduce = true;
        public bool m_AllowFill;

        private readonly BoxCollider m_Box;

        public Packer()
        {
        }

        public Packer(BoxCollider _box)
        {
            m_Box = _box;
        }

        public void Pack(List<GameObject> _pieces, Action _onPacked)
        {
            Pack_LL(_pieces);
            _onPacked?.Invoke();
        }

        public void Pack_LL(List<GameObject> _pieces)
        {
            // An empty list stops here, before the zero column count would be divided by.
            if (_pieces.Count == 0)
            {
                return;
            }
            // Five pieces give 3 columns and 2 rows.
            int columns = Mathf.CeilToInt(Mathf.Sqrt(_pieces.Count));
            int rows = Mathf.CeilToInt(_pieces.Count / (float)columns);
            Vector3 size = m_Box != null ? m_Box.bounds.size : new Vector3(columns, rows, 0f);
            Vector3 center = m_Box != null ? m_Box.bounds.center : Vector3.zero;
            // Taking the smaller fit keeps cells square and inside both sides; without a box this
            // is always 1.
            float cell = Mathf.Min(size.x / columns, size.y / rows);
            for (int i = 0; i < _pieces.Count; i++)
            {
                // With 5 pieces and cell 1, piece 4 (column 1, row 1) lands at (0, -0.5).
                Vector3 offset = new Vector3((i % columns - (columns - 1) * 0.5f) * cell, ((rows - 1) * 0.5f - i / columns) * cell, 0f);
                if (m_Box != null)
                {
                    _pieces[i].transform.position = center + offset;
                }
                else
                {
                    _pieces[i].transform.localPosition = offset;
                }
                // Without a box the cell is 1, so pieces there keep their scale.
                if (m_FitScale && ((cell < 1f && m_AllowReduce) || (cell > 1f && m_AllowFill)))
                {
                    _pieces[i].transform.localScale = Vector3.one * cell;
                }
            }
        }
    }
}
