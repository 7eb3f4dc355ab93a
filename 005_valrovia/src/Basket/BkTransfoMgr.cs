using System.Collections.Generic;
using UnityEngine;

namespace VALROVIA.Basket
{
    /// <summary>
    /// The exchange circles of a level, one between each pair of neighbouring columns.
    /// </summary>
    public class BkTransfoMgr
    {
        public List<BkTransfo2> m_LTransfo = new List<BkTransfo2>();

        /// <summary>
        /// The circle above a column, toward the next column up; null for the highest column.
        /// </summary>
        public BkTransfo2 GetTransfoSup(int _Column)
        {
            return m_LTransfo.Find(t => t.m_ColumnPowerLow == _Column);
        }

        public BkTransfo2 FindTransfo(Vector3 _WorldPos)
        {
            return m_LTransfo.Find(t => t.Contains(_WorldPos));
        }
    }
}
