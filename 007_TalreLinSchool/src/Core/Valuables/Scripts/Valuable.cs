namespace TalreLin.School.Core.Valuables.Scripts
{
    /// <summary>
    /// A plain valuable; with m_ClearOnChange a subclass clears it before taking a new value.
    /// </summary>
    public class Valuable : ValuableBase
    {
        [UnityEngine.SerializeField]
        protected bool m_ClearOnChange;

        public virtual void Clear()
        {
            m_Value = 0f;
        }
    }
}
