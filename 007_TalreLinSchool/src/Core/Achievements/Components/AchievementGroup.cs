/*
 * Checks whether the loose coins in the scene spell out m_Value by place value. Evaluate splits
 * the number into its ones, tens and hundreds parts, gathers every ValuableCoins object that has
 * no parent, and matches each coin whose BoxCollider is enabled against one part that is still
 * unclaimed. It fails as soon as a coin fits no open part. It succeeds only if every non-zero part
 * was matched.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VALROVIA.Achievements;
using TalreLin.School.Core.Valuables.Scripts;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementGroup : AchievementComponent, IAchievementEvaluator
    {
        [SerializeField] private int m_Value = 0;
        public bool Evaluate()
        {
            // For example, m_Value 347 gives T1 7, T10 40 and T100 300; 305 gives T10 0.
            int T1 = m_Value % 10;
            int T10 = m_Value / 10 % 10 * 10;
            int T100 = m_Value / 100 % 10 * 100;

            // A part that is zero counts as achieved from the start, so no coin is needed for it;
            // with 305 only a 5 coin and a 300 coin are required.
            bool AchievedT1 = (T1 == 0);
            bool AchievedT10 = (T10 == 0);
            bool AchievedT100 = (T100 == 0);

            List<ValuableCoins> LvaluableCoins = GameObject.FindObjectsOfType<ValuableCoins>().ToList();
            LvaluableCoins.RemoveAll(TheCoin => TheCoin.transform.parent != null);

            for (int i = 0; i < LvaluableCoins.Count; i++)
            {
                if (LvaluableCoins[i].GetComponent<BoxCollider>().enabled)
                {
                    // The else-if chain lets each coin claim at most one part. A second coin of 7
                    // finds T1 already claimed, matches neither 40 nor 300, and makes the method
                    // return false.
                    if (!AchievedT1 && LvaluableCoins[i].Value == T1)
                        AchievedT1 = true;
                    else if (!AchievedT10 && LvaluableCoins[i].Value == T10)
                        AchievedT10 = true;
                    else if (!AchievedT100 && LvaluableCoins[i].Value == T100)
                        AchievedT100 = true;
                    else return(false);
                    Debug.Log("Val = " + LvaluableCoins[i].Value.ToString());
                }
            }

            return (AchievedT1 && AchievedT10 && AchievedT100);
        }
    }
}
