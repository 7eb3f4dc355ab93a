using UnityEngine;

namespace TalreLin.School.Core.Tools.MoneyMachine
{
    /// <summary>
    /// An item a vending machine sells at its price: touching it in the machine buys it.
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class VendingItem : Touchable
    {
        public int Price;

        /// <summary>
        /// Told the price each time it changes (the price display listens).
        /// </summary>
        public EventInt m_EvtPriceChanged = new EventInt();

        private void Start()
        {
            m_EvtPriceChanged.Invoke(Price);
        }

        public void SetPrice(int _price)
        {
            Price = _price;
            m_EvtPriceChanged.Invoke(Price);
        }

        public override void OnTouchUp()
        {
            base.OnTouchUp();
            VendingMachine machine = GetComponentInParent<VendingMachine>();
            if (machine != null)
            {
                machine.Buy(this);
            }
        }
    }
}
