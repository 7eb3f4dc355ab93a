using UnityEngine;
using UnityEngine.Events;

namespace TalreLin.School.Core.Tools.Nums.Scripts
{
    /// <summary>
    /// A noom that eats others: a noom dropped onto it is swallowed, its value added to the eater's. Tells of each
    /// noom just before it is eaten, then of the eater once it has eaten.
    /// </summary>
    public class NumsEater : MonoBehaviour
    {
        public UnityEvent<Nums> m_EvtBeforeEating = new UnityEvent<Nums>();

        public UnityEvent<Nums> m_EvtHasEaten = new UnityEvent<Nums>();

        void Start()
        {
            Dragable drag = GetComponent<Dragable>();
            if (drag != null)
            {
                drag.m_DraggedEnd += OnDropped;
            }
        }

        /// <summary>
        /// Dropped onto another noom: that one eats this one.
        /// </summary>
        void OnDropped()
        {
            Nums self = GetComponent<Nums>();
            Bounds bounds = GetComponent<Collider>().bounds;
            foreach (Nums other in FindObjectsOfType<Nums>())
            {
                if (other != self && other.transform.parent == null && other.GetComponent<NumsEater>() != null
                    && other.GetComponent<Collider>().bounds.Intersects(bounds))
                {
                    other.GetComponent<NumsEater>().Eat(self);
                    return;
                }
            }
        }

        public void Eat(Nums _eaten)
        {
            Nums self = GetComponent<Nums>();
            m_EvtBeforeEating.Invoke(_eaten);
            self.SetValue(self.Value + _eaten.Value);
            Destroy(_eaten.gameObject);
            m_EvtHasEaten.Invoke(self);
        }
    }
}
