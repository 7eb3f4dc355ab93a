/*
 * Adds up the rounded values of the coins lying loose in the scene and succeeds only when the
 * total equals m_PriceTarget exactly.
 */
using UnityEngine;
using UnityEngine.Serialization;
using TalreLin.School.Core.Valuables.Scripts;
using VALROVIA.Achievements;
using TalreLin.School.Activities.CoinMountain;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementBigMoney : AchievementComponent
    {
        [SerializeField] int m_PriceTarget;
        public bool Evaluate()
        {
            ValuableCoins[] coins = Object.FindObjectsOfType<ValuableCoins>();
            int sum = 0;
            for (int i = 0; i < coins.Length; i++)
            {
                // Coins parented under another transform are skipped.
                if (coins[i].transform.parent == null)
                    sum += Mathf.RoundToInt(coins[i].Value);
            }
            return sum == m_PriceTarget;
        }
    }
}
