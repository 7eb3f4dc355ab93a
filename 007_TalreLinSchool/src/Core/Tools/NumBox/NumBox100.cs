using System.Collections.Generic;
using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;

namespace TalreLin.School.Core.Tools.NumBox
{
    /// <summary>
    /// A box of a hundred cells: valuables let go over it are taken in while its value stays within
    /// 100 (beyond, they go on to the next box when there is one) and let go again when dragged out.
    /// In smart mode the taken valuables are laid out in its cells, tens as columns, then units.
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class NumBox100 : MonoBehaviour
    {
        public const int Capacity = 100;

        [SerializeField]
        private GameObject m_SmartModeSwitch;

        private bool m_SmartMode;
        private NumBox100 m_NextBox;
        private readonly List<ValuableBase> m_Held = new List<ValuableBase>();

        public int Value
        {
            get
            {
                int value = 0;
                m_Held.ForEach(vlb => value += vlb.IntValue);
                return value;
            }
        }

        public void SetSmartMode(bool _smart)
        {
            m_SmartMode = _smart;
            Arrange();
        }

        public void HideSmartModeSwitch()
        {
            m_SmartModeSwitch.SetActive(false);
        }

        public void SetNextBox(NumBox100 _next)
        {
            m_NextBox = _next;
        }

        private bool IsOver(Transform _t)
        {
            Bounds bounds = GetComponent<BoxCollider>().bounds;
            Vector3 p = _t.position;
            return p.x >= bounds.min.x && p.x <= bounds.max.x && p.y >= bounds.min.y && p.y <= bounds.max.y;
        }

        private void Update()
        {
            // Valuables are taken or let go only once the finger has let them go.
            if (Input.GetMouseButton(0))
            {
                return;
            }
            bool changed = m_Held.RemoveAll(vlb => vlb == null) > 0;
            foreach (ValuableBase vlb in m_Held.FindAll(vlb => !IsOver(vlb.transform)))
            {
                vlb.transform.SetParent(null);
                m_Held.Remove(vlb);
                changed = true;
            }
            foreach (ValuableBase vlb in FindObjectsOfType<ValuableBase>())
            {
                if (vlb.transform.parent != null || !IsOver(vlb.transform))
                {
                    continue;
                }
                if (Value + vlb.IntValue <= Capacity)
                {
                    vlb.transform.SetParent(transform);
                    m_Held.Add(vlb);
                    changed = true;
                }
                else if (m_NextBox != null)
                {
                    vlb.transform.position = m_NextBox.transform.position;
                }
            }
            if (changed)
            {
                Arrange();
            }
        }

        /// <summary>
        /// In smart mode: tens fill columns from the left, then units fill the next cells column by
        /// column (cells of one unit around the collider's center).
        /// </summary>
        private void Arrange()
        {
            if (!m_SmartMode)
            {
                return;
            }
            Vector3 center = GetComponent<BoxCollider>().center;
            int cell = 0;
            foreach (ValuableBase ten in m_Held.FindAll(vlb => vlb.IntValue == 10))
            {
                ten.transform.localPosition = center + new Vector3(cell / 10 - 4.5f, 0f, 0f);
                cell += 10;
            }
            foreach (ValuableBase unit in m_Held.FindAll(vlb => vlb.IntValue != 10))
            {
                unit.transform.localPosition = center + new Vector3(cell / 10 - 4.5f, 4.5f - cell % 10, 0f);
                cell += Mathf.Max(1, unit.IntValue);
            }
        }
    }
}
