/*
 * Checks a counter's value in the scene against a WHATIS formula and speaks the formula aloud.
 * Evaluate computes the target with ComputeOperation, and any other formula type leaves the target
 * at 0. A matching CompteurMultiBox passes at once; otherwise the NumBox100 in the scene decides.
 */
using TalreLin.School.Activities.NbrSoundManager;
using TalreLin.School.Core.Tools.Centinette;
using TalreLin.School.Core.Tools.NumBox;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VALROVIA.Achievements;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementTextCentrinette : AchievementTextBase, IAchievementAudioPlayer
    {
        private NbrSoundMgr numberSound = new NbrSoundMgr();

        public override bool Evaluate()
        {
            FormulaType f = GetFormulaType();
            string[] m_tabFormula = m_Formula.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);

            int x = 0;

            if (f == FormulaType.Operation)
                x = ComputeOperation(m_tabFormula[1]);

            CompteurMultiBox centi2 = GameObject.FindObjectOfType<CompteurMultiBox>();
            // The Unity object test skips this when no CompteurMultiBox is in the scene.
            if (centi2 && centi2.GetValue() == x)
                return true;

            NumBox100 centiNum = GameObject.FindObjectOfType<NumBox100>();
            if (centiNum.Value != x)
                return false;

            return true;
        }
        
        public void Play()
        {
            List<string> s = new List<string>();
             string[] m_tabFormula = m_Formula.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
            // Speaks the first two numbers with one word for each operator kind present, in the
            // fixed order PLUS, MINUS, BY, DIVIDED. "12+5" gives 12, PLUS, 5, and any numbers
            // after the second are not spoken.
            if (m_tabFormula[1].Contains("+") || m_tabFormula[1].Contains("-") || m_tabFormula[1].Contains("*") || m_tabFormula[1].Contains("/"))
            {
                string[] numberTab = m_tabFormula[1].Split(new char[] { '+', '-', '*', '/' }, System.StringSplitOptions.RemoveEmptyEntries);
                s.Add(numberTab[0]);
                if (m_tabFormula[1].Contains("+"))
                    s.Add("PLUS");
                if (m_tabFormula[1].Contains("-"))
                    s.Add("MINUS");
                if (m_tabFormula[1].Contains("*"))
                    s.Add("BY");
                if (m_tabFormula[1].Contains("/"))
                    s.Add("DIVIDED");
                s.Add(numberTab[1]);
            }
            else
            {
                s.Add(m_tabFormula[1]);
            }
            // The static id is shared by every instance, so a request is dropped while the
            // previous sentence still plays.
            if(!numberSoundLastSentenceId.IsStillPlayingSentence())
                numberSoundLastSentenceId = s.PlayNumberSentence();
         }
         static int numberSoundLastSentenceId = -1;
    }
}
