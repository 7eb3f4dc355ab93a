using System.Collections.Generic;
using UnityEngine;

namespace VALROVIA.Basket
{
    /// <summary>
    /// The exchange circle between two columns: ten items of the low column make one of the high
    /// column (a carry), one of the high column makes ten of the low column (a borrow).
    /// </summary>
    public class BkTransfo2 : BkTrayBase
    {
        public int m_ColumnPowerLow;
        public int m_ColumnPowerHigh;
        public float m_RadiusInt;
        public List<BkItemBase> m_LItem = new List<BkItemBase>();
        /// <summary>
        /// Exchanges made in this circle.
        /// </summary>
        public int m_NbExchange;

        public BkTransfo2(string _Name, Transform _Parent, Vector3 _LocalPos, float _Radius, int _ColumnLow)
        {
            m_ColumnPowerLow = _ColumnLow;
            m_ColumnPowerHigh = _ColumnLow + 1;
            m_RadiusInt = _Radius;
            m_InternHalfSize = new Vector3(_Radius * 0.8f, _Radius * 0.8f, 0f);
            CreateGO(_Name, _Parent, _LocalPos);
        }

        public override bool Contains(Vector3 _WorldPos)
        {
            return ((Vector2)(_WorldPos - GetPos())).magnitude <= m_RadiusInt;
        }
    }
}
