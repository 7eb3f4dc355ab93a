/*
 * Checks the number line by adding the values of its boxes that are active in the hierarchy. The
 * sum must equal m_Target1 plus m_AddOrRemove.
 */
using System.Collections.Generic;
using TalreLin.School.Core.Tools.NbrLineD;
using UnityEngine;
using VALROVIA.Achievements;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementNumberLineD : AchievementComponent, IAchievementEvaluator
    {
        [SerializeField] private int m_Target1;
        [SerializeField] private int m_AddOrRemove;

        
        public bool Evaluate()
        {
            List<Box10NbrLine> LBox =  FindObjectOfType<NbrLine>().m_LBox;
            int l_Ans = ComputeAnswer(LBox);

            // m_AddOrRemove can be negative. For example, a target of 20 and a change of -5
            // require the active boxes to total 15.
            if (m_Target1 + m_AddOrRemove != l_Ans) {
                return false;
            }

            return true;
        }

        int ComputeAnswer(List<Box10NbrLine> LBox)
        {
            int ret = 0;
            for(int i=0;i< LBox.Count; i++)
            {
                // Inactive boxes stay in the list but are skipped, so hiding a box removes its
                // value from the total.
                if (LBox[i].gameObject.activeInHierarchy)
                    ret += LBox[i].m_Value;
            }
            return ret;
        }
    }
}
