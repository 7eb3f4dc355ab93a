/*
 * Routes the base selector's change notification through the int event field m_EvtInt.
 */
using UnityEngine;

namespace TalreLin.School.Utilities.Touchables
{
    public class TouchableIntSelector : TouchableValueSelector<int>
    {
        public EventInt m_EvtInt;

        void Awake()
        {
            m_EvtOnChanged = m_EvtInt;
        }
    }
}
