using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;

namespace TalreLin.School.Core.Tools.MoneyMachine
{
    /// <summary>
    /// A vending machine: the items in it are sold for the money put in; a bought item drops loose
    /// in the tray.
    /// </summary>
    public class VendingMachine : MoneyMachineBase
    {
        public void SetMoney(ValuableCoins _coins)
        {
            m_CoinsPrefab = _coins;
        }

        /// <summary>
        /// Too little money in the machine buys nothing.
        /// </summary>
        public void Buy(VendingItem _item)
        {
            if (Money < _item.Price)
            {
                return;
            }
            SetMoney(Money - _item.Price);
            VendingItem bought = Instantiate(_item);
            bought.transform.SetParent(null);
            bought.transform.position = m_Tray.position;
        }
    }
}
