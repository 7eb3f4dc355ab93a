using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

namespace TalreLin.School.Core.Tools.MoneyMachine
{
    /// <summary>
    /// A machine that takes the money let go over its slot and gives it back as the fewest coins
    /// of m_CoinsPrefab's currency, made in its tray.
    /// </summary>
    public class MoneyMachineBase : MonoBehaviour
    {
        public ValuableCoins m_CoinsPrefab;

        [SerializeField]
        protected BoxCollider m_Slot;

        [SerializeField]
        protected Transform m_Tray;

        /// <summary>
        /// Told the money in the machine each time it changes.
        /// </summary>
        public UnityEvent<float> m_EvtMoneyChanged = new UnityEvent<float>();

        [Inject]
        protected IInstantiator instantiator;

        public float Money { get; private set; }

        protected virtual void Update()
        {
            // Coins are taken only once the finger has let them go.
            if (Input.GetMouseButton(0))
            {
                return;
            }
            Bounds slot = m_Slot.bounds;
            foreach (ValuableCoins coin in FindObjectsOfType<ValuableCoins>())
            {
                Vector3 p = coin.transform.position;
                if (coin.transform.parent == null && p.x >= slot.min.x && p.x <= slot.max.x && p.y >= slot.min.y && p.y <= slot.max.y)
                {
                    Destroy(coin.gameObject);
                    SetMoney(Money + coin.Value);
                }
            }
        }

        protected void SetMoney(float _money)
        {
            Money = _money;
            m_EvtMoneyChanged.Invoke(Money);
        }

        /// <summary>
        /// Gives all the money back, largest coins first.
        /// </summary>
        public void GiveBack()
        {
            float left = Money;
            int made = 0;
            foreach (float face in m_CoinsPrefab.LCoindsValue.OrderByDescending(v => v))
            {
                while (face <= left)
                {
                    ValuableCoins coin = instantiator.InstantiatePrefabForComponent<ValuableCoins>(m_CoinsPrefab);
                    coin.SetValue(face);
                    coin.transform.position = m_Tray.position + Vector3.right * made++;
                    left -= face;
                }
            }
            SetMoney(left);
        }
    }
}
