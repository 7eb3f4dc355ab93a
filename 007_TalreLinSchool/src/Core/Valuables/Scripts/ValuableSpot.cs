using UnityEngine;

namespace TalreLin.School.Core.Valuables.Scripts
{
    /// <summary>
    /// A place that holds one valuable.
    /// </summary>
    public class ValuableSpot : MonoBehaviour
    {
        protected ValuableBase m_Vlb;

        public virtual void SetVlb(ValuableBase _vlb)
        {
            m_Vlb = _vlb;
        }
    }
}
