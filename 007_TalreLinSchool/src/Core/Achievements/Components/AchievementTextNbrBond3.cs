/*
 * Passes only when the number bond sandbox reports every equation complete and its values contain
 * both addends from the formula and their sum.
 */
using System;
using System.Linq;
using TalreLin.School.Activities.NumberBond3_Sandbox;
using UnityEngine;

namespace TalreLin.School.Core.Achievements.Components
{
	public class AchievementTextNbrBond3 : AchievementTextBase
	{
		public override bool Evaluate()
		{
			// The second '_' part is split on 'a', so "3a4" gives a = 3 and b = 4, and the
			// required sum is 7.
			var formulas = m_Formula.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new[] { 'a' }, StringSplitOptions.RemoveEmptyEntries);
            int a = int.Parse(formulas[0]), b = int.Parse(formulas[1]);
            int sum = a + b;

            var sbx = FindObjectOfType<NbrBondsSbx3>();
            if (!sbx.AllEquationsAreComplete())
                return false;
            
            var elements = sbx.GetLValue();
            if (!elements.Contains(sum)) return false;
            if (!elements.Contains(b)) return false;
            if (!elements.Contains(a)) return false;

            return true;
        }
	}
}
