/*
 * Checks that the loose, collider-enabled coins in the scene match the configured list of values
 * one for one. Evaluate keeps one flag per entry in m_LGroupValue and lets each qualifying coin,
 * compared by IntValue, claim the first unclaimed entry equal to it. It fails on any coin that
 * finds no such entry. It also fails if any entry is left unclaimed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VALROVIA.Achievements;
using TalreLin.School.Core.Valuables.Scripts;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementGroup2 : AchievementComponent, IAchievementEvaluator
    {
        [SerializeField] private List<int> m_LGroupValue;
        public bool Evaluate()
        {
           // The flags run parallel to m_LGroupValue by index, so duplicate values are tracked
           // separately; a list of {10, 10} needs two coins of 10.
           List<bool> LIsAchieved = new List<bool>();
            for (int i = 0; i < m_LGroupValue.Count; i++) 
            {
                LIsAchieved.Add(false);
            }
            
            
            List<ValuableCoins> LvaluableCoins = GameObject.FindObjectsOfType<ValuableCoins>().ToList();
            // Only coins without a parent count, so coins held under another object are ignored.
            LvaluableCoins.RemoveAll(TheCoin => TheCoin.transform.parent != null);

            for (int i = 0; i < LvaluableCoins.Count; i++)
            {
                if (LvaluableCoins[i].GetComponent<BoxCollider>().enabled)
                {
                    bool found = false;
                    for (int j = 0; j < m_LGroupValue.Count; j++)
                    {
                        if(m_LGroupValue[j] == LvaluableCoins[i].IntValue &&  !LIsAchieved[j])
                        {
                            LIsAchieved[j] = true;
                            found = true;
                            break;
                        }
                    }
                    // An extra coin fails the check even when all targets are met, so the scene
                    // must hold exactly the listed values. With an empty list, any qualifying coin
                    // fails it, and no coins at all passes it.
                    if (!found) 
                        return false;
                }
            }
            for (int i=0;i< m_LGroupValue.Count; i++)
            {
                if (!LIsAchieved[i])
                    return false;
            }
            return true;
        }
    }
    
}
