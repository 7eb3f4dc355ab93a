/*
 * Checks the three-number bond sandbox after all of its equations are complete. The values it
 * reports must include both targets and their sum, in any position.
 */
using System.Collections.Generic;
using TalreLin.School.Activities.NumberBond3_Sandbox;
using UnityEngine;
using VALROVIA.Achievements;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementNbrBond3 : AchievementComponent, IAchievementEvaluator
    {
        [SerializeField] private int m_TargetLeft;
        [SerializeField] private int m_TargetRight;
        public bool Evaluate()
        {
            NbrBondsSbx3 l_NumberBond3_Sandbox = FindObjectOfType<NbrBondsSbx3>();
            // Incomplete equations fail at once, before any value is inspected.
            if (!l_NumberBond3_Sandbox.AllEquationsAreComplete()) {
                return false;
            }
            List<int> l_ArrayTotal = l_NumberBond3_Sandbox.GetLValue();
            // Membership is tested without regard to position or count. For targets 3 and 4 the
            // list needs 3, 4 and 7 somewhere. If both targets are equal, a single entry satisfies
            // both of the first two checks.
            if (!l_ArrayTotal.Contains(m_TargetLeft)) {
                return false;
            }
            if (!l_ArrayTotal.Contains(m_TargetRight)) {
                return false;
            }
            
            if (!l_ArrayTotal.Contains(m_TargetLeft + m_TargetRight)) {
                return false;
            }

            return true;

        }

    }
}
