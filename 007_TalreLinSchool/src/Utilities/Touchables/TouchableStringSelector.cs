using UnityEngine;

namespace TalreLin.School.Utilities.Touchables
{
    /// <summary>
    /// Cycles string values and reports them through a string event.
    /// </summary>
    public class TouchableStringSelector : TouchableValueSelector<string>
    {
        public EventString m_EvtSz;

        void Awake()
        {
            m_EvtOnChanged = m_EvtSz;
        }

    }
}
