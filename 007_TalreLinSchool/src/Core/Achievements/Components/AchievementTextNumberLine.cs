/*
 * Passes when the number line's value, rounded to the nearest integer, equals the target computed
 * from the formula's second '_' part.
 */
using System;
using UnityEngine;
using TalreLin.School.Core.Tools.NbrLineD;
using TalreLin.School.Core.Tools.NbrLineC;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementTextNumberLine : AchievementTextBase
    {
        public override bool Evaluate()
        {
            var m_FT = GetFormulaType();
            var m_Split = m_Formula.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            int value = 0;

            // A found NbrLine is used first; the NbrLineC value is read only when no NbrLine
            // exists.
            var NbrLine = FindObjectOfType<NbrLine>();
            var NbrLineC = FindObjectOfType<NbrLineC>();
            // Only Operation formulas set a target; any other type leaves it at 0, so the line
            // must rest at 0 to pass.
            if (m_FT == FormulaType.Operation)
                value = ComputeOperation(m_Split[1]);
            int column = 0;
            if (NbrLine != null)
                column = Mathf.RoundToInt(NbrLine.Value);
            else
                column = Mathf.RoundToInt(NbrLineC.Value);
            if (column != value)
                return false;
            else
                return true;
        }
    }
}
