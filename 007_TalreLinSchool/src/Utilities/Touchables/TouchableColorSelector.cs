/*
 * Routes the base selector's change notification through the color event field m_EvtColor.
 */
using UnityEngine;

namespace TalreLin.School.Utilities.Touchables
{
    public class TouchableColorSelector : TouchableValueSelector<Color>
    {
        public EventColor m_EvtColor;

        void Awake()
        {
            m_EvtOnChanged = m_EvtColor;
        }
    }
}
