using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Tools.Pipes
{
    /// <summary>
    /// A pipe that makes valuables: each touch makes a copy of m_OutPutPrefab of its value (the
    /// forced value when one is set) below its mouth, if the row of pipes it belongs to allows it.
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class PipeVlb : Touchable
    {
        public GameObject m_OutPutPrefab;

        [SerializeField]
        private int m_Value = 1;

        [SerializeField]
        private Vector3 m_OutPutOffset = new Vector3(0f, -1.5f, 0f);

        [Inject]
        private IInstantiator instantiator;

        private int m_ForceValue;

        /// <summary>
        /// Whether a ten it made may be split back into units.
        /// </summary>
        public bool CanDecomposeTenth { get; set; } = true;

        public int Value
        {
            get { return m_ForceValue > 0 ? m_ForceValue : m_Value; }
        }

        public void SetForceValue(int _value)
        {
            m_ForceValue = _value;
        }

        public override void OnTouchUp()
        {
            base.OnTouchUp();
            MultiPipeBase owner = GetComponentInParent<MultiPipeBase>();
            if (owner != null && !owner.CanMake(Value))
            {
                return;
            }
            GameObject made = instantiator.InstantiatePrefab(m_OutPutPrefab);
            made.transform.SetParent(null);
            made.transform.position = transform.position + m_OutPutOffset;
            made.SetActive(true);
            ValuableBase vlb = made.GetComponent<ValuableBase>();
            if (vlb != null)
            {
                vlb.SetValue(Value);
            }
            if (owner != null)
            {
                owner.OnMade(made, Value);
            }
        }
    }
}
