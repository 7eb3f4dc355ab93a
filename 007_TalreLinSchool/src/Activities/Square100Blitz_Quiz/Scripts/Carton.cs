/*
 * Shows a value as a child built from the m_VlbC prefab and fits the box collider to that child's
 * renderers. SetValue creates the child and stores it in m_VlbCInstance, and the other two methods
 * act on it, so SetValue must run before either of them.
 */
using TalreLin.School.Core.Valuables.Scripts;
using TalreLin.School.Utilities;
using System;
using UnityEngine;
using UnityEngine.Events;
using Zenject;
using Random = System.Random;

namespace TalreLin.School.Activities.Square100Blitz_Quiz.Scripts
{
    public class Carton : Valuable
    {
        [SerializeField] private VlbCartonEclair m_VlbC;
        [SerializeField] private BoxCollider m_BxCol;

        private VlbCartonEclair m_VlbCInstance;

        public override void SetValue(float _value, float _valueMax = 1000)
        {
            if (m_ClearOnChange)
            {
                this.Clear();
            }

            m_Value = _value;
            m_VlbCInstance = instantiator.InstantiatePrefabForComponent<VlbCartonEclair>(m_VlbC);
            m_VlbCInstance.transform.parent = this.transform;
            m_VlbCInstance.transform.localScale = Vector3.one;
            m_VlbCInstance.SetValue(_value, _valueMax);
            instantiator.InstantiateComponent<RendererAnchor>(m_VlbCInstance.gameObject).Compute();
            m_BxCol.FitWithRenderer(m_VlbCInstance.gameObject);
        }

        public void ChangeGapBetweencards(float _gap)
        {
            m_VlbCInstance.ChangeGapBetweencards(_gap);
        }

        public void ComputeCollider(Vector3 _scl)
        {
            // Refits the collider to the child's renderers, then scales each axis of its size by
            // the matching component of _scl. For example, size (2,1,1) with _scl (1,0.5,1) gives
            // (2,0.5,1).
            m_BxCol.FitWithRenderer(m_VlbCInstance.gameObject);
            Vector3 yo = m_BxCol.size;
            yo.x *= _scl.x;
            yo.y *= _scl.y;
            yo.z *= _scl.z;
            m_BxCol.size = yo;
        }
    }
}
