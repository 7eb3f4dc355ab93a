/*
 * Routes the base selector's change notification through the bool event field m_EvtBool.
 */
using UnityEngine;

namespace TalreLin.School.Utilities.Touchables
{
    public class TouchableBoolSelector : TouchableValueSelector<bool>
    {
        public Eventbool m_EvtBool;

        void Awake()
        {
            m_EvtOnChanged = m_EvtBool;
        }
    }
}
