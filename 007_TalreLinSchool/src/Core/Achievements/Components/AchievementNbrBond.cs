/*
 * Checks the two-part number bond sandbox by summing the valuables on each side and comparing the
 * sums with two targets. Evaluate finds the sandbox in the scene and returns true only when both
 * the left total and the right total match.
 */
using System.Collections.Generic;
using TalreLin.School.Activities.NumberBond2_Sandbox.Scripts;
using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;
using VALROVIA.Achievements;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementNbrBond : AchievementComponent, IAchievementEvaluator
    {
        [SerializeField] private int m_TargetLeft;
        [SerializeField] private int m_TargetRight;
        
        public bool Evaluate()
        {
            NbrBondSbx2 l_NumberBond2_Sandbox = FindObjectOfType<NbrBondSbx2>();
           
            List<ValuableBase> LValuableLeft = l_NumberBond2_Sandbox.GetLLeft();
            int l_AnswerLeft = Sum(LValuableLeft);

            // The left side is checked first; a mismatch returns without reading the right side.
            if (m_TargetLeft != l_AnswerLeft) {
                return false;
            }
                        
            List<ValuableBase> LValuableRight = l_NumberBond2_Sandbox.GetLRight();
            int l_AnswerRight = Sum(LValuableRight);

            if (m_TargetRight != l_AnswerRight) {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Values are added as floats and the total is cast to int, which truncates toward zero.
        /// For example, 10, 5 and 0.5 add to 15.5 and compare as 15. An empty list sums to 0.
        /// </summary>
        int Sum(List<ValuableBase> valuables)
        {
            float ans = 0;
            for(int i=0;i< valuables.Count; i++)
                ans += valuables[i].Value;

            return (int)(ans);
        }

    }
}
