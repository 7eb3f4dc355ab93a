using System.Collections.Generic;
using UnityEngine;

namespace VALROVIA.Basket
{
    /// <summary>
    /// The grid of trays: one column per place value (0 the ones, on the right) and one line per
    /// row of the written operation (BkLevel.LineTop, LineBottom, LineChest).
    /// </summary>
    public class BkTrayMgr
    {
        public int m_NbColumn;
        public int m_NbLine;
        private BkTray[,] m_ATray;

        public BkTrayMgr(int _NbColumn, int _NbLine)
        {
            m_NbColumn = _NbColumn;
            m_NbLine = _NbLine;
            m_ATray = new BkTray[_NbColumn, _NbLine];
        }

        public void SetTray(int _Column, int _Line, BkTray _Tray) { m_ATray[_Column, _Line] = _Tray; }

        public BkTray GetTray(int _Column, int _Line) { return m_ATray[_Column, _Line]; }

        /// <summary>
        /// The tray holding the world point, or else the nearest one.
        /// </summary>
        public BkTray FindTray(Vector3 _WorldPos)
        {
            BkTray nearest = null;
            float best = float.MaxValue;
            foreach (BkTray tray in m_ATray)
            {
                if (tray.Contains(_WorldPos))
                {
                    return tray;
                }
                float dist = ((Vector2)(tray.GetPos() - _WorldPos)).magnitude;
                if (dist < best)
                {
                    best = dist;
                    nearest = tray;
                }
            }
            return nearest;
        }

        /// <summary>
        /// The tray holding the world point, or null.
        /// </summary>
        public BkTray FindTrayAt(Vector3 _WorldPos)
        {
            foreach (BkTray tray in m_ATray)
            {
                if (tray.Contains(_WorldPos))
                {
                    return tray;
                }
            }
            return null;
        }

        public static int ColumnBase10(int _Column)
        {
            return BkMathFunc.GetValueOfColumn(_Column);
        }

        /// <summary>
        /// The point inside one of the trays nearest to a world point.
        /// </summary>
        public static Vector3 FindNearestCompatiblePos(List<BkTray> _LTray, Vector3 _WorldPos)
        {
            Vector3 nearest = _WorldPos;
            float best = float.MaxValue;
            foreach (BkTray tray in _LTray)
            {
                Vector3 pos = tray.FindNearestGlobalInternPos(_WorldPos);
                float dist = ((Vector2)(pos - _WorldPos)).magnitude;
                if (dist < best)
                {
                    best = dist;
                    nearest = pos;
                }
            }
            return nearest;
        }
    }
}
