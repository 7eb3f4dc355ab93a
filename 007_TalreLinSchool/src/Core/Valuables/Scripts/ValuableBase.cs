using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Valuables.Scripts
{
    /// <summary>
    /// A piece carrying a number value (a noom, an apple, coins...).
    /// </summary>
    public abstract class ValuableBase : MonoBehaviour, IValuable
    {
        [Inject]
        protected IInstantiator instantiator;

        protected float m_Value;

        /// <summary>
        /// The pieces the valuable is drawn with.
        /// </summary>
        public List<GameObject> LChild = new List<GameObject>();

        public float Value
        {
            get { return m_Value; }
        }

        public int IntValue
        {
            get { return Mathf.RoundToInt(m_Value); }
        }

        public int DecimalPrecision { get; set; }

        public virtual void SetValue(float _value, float _valueMax = 1000)
        {
            m_Value = _value;
        }

        /// <summary>
        /// A whole value; easing is passed on as the second value of SetValue.
        /// </summary>
        public void SetValue(int _value, float easing)
        {
            SetValue((float)_value, easing);
        }

        public virtual string GetUnit()
        {
            return "";
        }

        public virtual List<string> GetLTags()
        {
            return new List<string>();
        }
    }
}
