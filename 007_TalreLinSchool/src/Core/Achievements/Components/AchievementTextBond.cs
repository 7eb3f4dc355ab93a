/*
 * Passes when the left and right sides of the number bond sandbox found in the scene hold the
 * serialized target sums. For a HALF formula, both targets become half the formula's number:
 * HALF_10 needs 5 on each side, and HALF_7 truncates both to 3.
 */
using TalreLin.School.Activities.NumberBond2_Sandbox.Scripts;
using TalreLin.School.Core.Valuables.Scripts;
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementTextBond : AchievementTextBase
    {
        [SerializeField] private int m_TargetLeft;
        [SerializeField] private int m_TargetRight;

        public override bool Evaluate()
        {
            FormulaType f = GetFormulaType();

            string[] m_tabFormula = m_Formula.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);

            if (f == FormulaType.Half)
            {
                int half = int.Parse(m_tabFormula[1]);
                m_TargetLeft = half / 2;
                m_TargetRight = half / 2;
            }

            // Looked up in the scene on every call. Each side's float values are added and then
            // truncated to int before comparing.
            NbrBondSbx2 bond = GameObject.FindObjectOfType<NbrBondSbx2>();
            List<ValuableBase> left = bond.GetLLeft();
            int y = Sum(left);
            if (m_TargetLeft != y)
                return false;

            List<ValuableBase> right = bond.GetLRight();
            int x = Sum(right);
            if (m_TargetRight != x)
                return false;

            return true;
        }

        int Sum(List<ValuableBase> _tmp)
        {
            float sum = 0;
            for (int i = 0; i < _tmp.Count; i++)
                sum += _tmp[i].Value;
            return (int)sum;
        }
    }
}
