using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Core.Valuables.Scripts
{
    /// <summary>
    /// A coin or bank note: its value is its face value when made; LCoindsValue lists the face
    /// values of the currency.
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class ValuableCoins : ValuableBase
    {
        public List<float> LCoindsValue = new List<float>();

        private float m_OriginalValue;

        public override void SetValue(float _value, float _valueMax = 1000)
        {
            base.SetValue(_value, _valueMax);
            if (m_OriginalValue == 0f)
            {
                m_OriginalValue = _value;
            }
        }

        public float GetOriginalValue()
        {
            return m_OriginalValue;
        }
    }
}
