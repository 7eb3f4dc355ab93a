namespace TalreLin.School.Core.Valuables.Scripts
{
    /// <summary>
    /// A plain valuable; with m_ClearOnChange a subclass clears it before taking a new value.
    /// </summary>
    public class Valuable : ValuableBase
    {
        [UnityEngine.SerializeField]
        protected bool m_ClearOnChange;

        /// <summary>
        /// Back to no value: the pieces showing it (its children) go.
        /// </summary>
        public virtual void Clear()
        {
            m_Value = 0f;
            foreach (UnityEngine.Transform piece in transform)
            {
                Destroy(piece.gameObject);
            }
        }
    }
}
