/*
 * Passes when the prices of vending items without a parent transform add up exactly to the
 * serialized target price. Parented items are ignored, so with no loose items the total is 0.
 */
using TalreLin.School.Core.Tools.MoneyMachine;
using VALROVIA.Achievements;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementVendingMoney : AchievementComponent, IAchievementEvaluator
    {
        [UnityEngine.SerializeField] int m_PriceTarget;
        public bool Evaluate()
        {
            var allVendingItem = UnityEngine.Object.FindObjectsOfType<VendingItem>();
            int price = 0;

            for (int i = 0; i < allVendingItem.Length; i++)
                if (allVendingItem[i].transform.parent == null)
                    price += allVendingItem[i].Price;

            return price == m_PriceTarget;
        }
    }
}
