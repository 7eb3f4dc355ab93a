using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Core.Tools.MoneyMachine
{
    /// <summary>
    /// A shelf of a vending machine whose item prices the activity adjusts.
    /// </summary>
    public class VendingOutput2 : MonoBehaviour
    {
        [SerializeField]
        private List<VendingItem> m_Items = new List<VendingItem>();

        public void MultiplyPrices(int _factor)
        {
            m_Items.ForEach(item => item.SetPrice(item.Price * _factor));
        }

        public void AddToPrices(int _addition)
        {
            m_Items.ForEach(item => item.SetPrice(item.Price + _addition));
        }
    }
}
