/*
 * Holds the belt's multiplier, caps it at a maximum and tells listeners each new value; hiding
 * deactivates the whole object.
 */
using System;
using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Interactors
{
    /// <summary>
    /// The belt showing the multiplier it carries.
    /// </summary>
    public class SushiBeltMultiplicator : MonoBehaviour
    {
        [SerializeField] private int value = 1;

        public Action<int> m_OnValueChange;

        public int IntValue { get { return value; } }

        public void SetValue(int value, float max = 1000)
        {
            // 1500 with the default max becomes 1000; listeners hear even an unchanged value.
            this.value = (int)Mathf.Min(value, max);
            m_OnValueChange?.Invoke(this.value);
        }

        public void Hide(bool hide)
        {
            gameObject.SetActive(!hide);
        }
    }
}
