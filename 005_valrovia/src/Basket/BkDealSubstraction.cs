using System.Collections.Generic;

namespace VALROVIA.Basket
{
    /// <summary>
    /// What a subtraction takes away: its cost (the subtrahend) and the items paid for it.
    /// </summary>
    public class BkDealSubstraction
    {
        public int m_Cost;
        public List<BkItemBase> m_SubstractedItems = new List<BkItemBase>();
    }
}
