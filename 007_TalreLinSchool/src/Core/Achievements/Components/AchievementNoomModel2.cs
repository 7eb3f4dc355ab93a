/*
 * Checks whether any model in the scene shows a given equation. Evaluate normalizes both the
 * target text and each model's ToString output with PrepareEqt. It returns true on the first model
 * whose text matches.
 */
using TalreLin.School.Core.Tools.Model;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VALROVIA.Achievements;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementNoomModel2 : AchievementComponent, IAchievementEvaluator
    {
        [SerializeField] [Tooltip("Equation to create")] private string m_TextEquation;
        
        public bool Evaluate()
        {
            List<ModelBase> LModels = FindObjectsOfType<ModelBase>().ToList();
            // Models that have no parent are dropped, so only models placed under some other
            // object are compared.
            LModels.RemoveAll(m => m.transform.parent == null);

            string l_EquationTX = PrepareEqt(m_TextEquation);

            for (int i = 0; i < LModels.Count; i++)
            {
                string TheEquation = LModels[i].ToString();
                // Models whose text is null are skipped rather than compared.
                if (TheEquation != null &&  PrepareEqt(TheEquation) == l_EquationTX)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Converts "..." to "?" and strips every space, so "3 + ... = 7" and "3+?=7" compare
        /// equal.
        /// </summary>
        private string PrepareEqt(string equation)
        {
            return equation.Replace("...", "?").Replace(" ", "");
        }

    }
}
