/*
 * A touchable that cycles through m_LValue on each touch, shows the texture at the same index on
 * m_Rnd, and raises m_EvtOnChanged with the new value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace TalreLin.School.Utilities.Touchables
{
    public class TouchableValueSelector<T> : Touchable
    {
        public List<Texture2D> m_LTexture = new List<Texture2D>();

        public List<T>  m_LValue = new List<T>();

        [SerializeField]
        public UnityEvent<T>    m_EvtOnChanged;

        [SerializeField]
        private Renderer        m_Rnd;

        [SerializeField]
        private int             m_CurrentIdx;

        void Start()
        {
            UpdateRnd();
        }    

        public override void OnTouchDown()
        {
            m_CurrentIdx++;

            // Wraps around: with three values, index 2 becomes 0. m_LTexture is read with this
            // same index, so it needs an entry for every value.
            m_CurrentIdx %= m_LValue.Count;
            UpdateRnd();

            ValueChanged();

        }

        protected virtual void ValueChanged()
        {
            m_EvtOnChanged?.Invoke(GetCurrentValue());
        }

        public virtual T GetCurrentValue()
        {
            return m_LValue[m_CurrentIdx];
        }

        protected virtual void    UpdateRnd()
        {
            m_Rnd.GetMat().mainTexture = m_LTexture[m_CurrentIdx];
        }
    }
}
