/*
 * Base for achievements described by m_Formula, such as "HALF_10", split on underscores. A keyword
 * anywhere in the formula picks a FormulaType. That type selects a localized sentence whose XXX
 * placeholder is filled with the second piece. ComputeOperation gives subclasses an integer
 * evaluator, and Evaluate returns false unless overridden.
 */
using TalreLin.AccountServices.Localization;
using System;
using System.Linq;
using UnityEngine;
using VALROVIA.Achievements;

namespace TalreLin.School.Core.Achievements.Components
{
    public abstract class AchievementTextBase : AchievementComponent, IAchievementEvaluator, IAchievementTextBased
    {
        /// <summary>
        /// Must give at least two non-empty pieces when split on '_', since piece 1 is read
        /// directly; doubled underscores are dropped by RemoveEmptyEntries.
        /// </summary>
        public string m_Formula = "";

        protected enum FormulaType
        {
            Invalid,
            Double,
            Half,
            Operation,
            MinCoin,
        }

        public virtual bool Evaluate()
        {
            return false;
        }

        public virtual string GetTextMessage()
        { 
            var m_tabFormula = m_Formula.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);

            FormulaType type = GetFormulaType();

            string s = GetSentence(type);

            // Every branch does the same replacement. For Operation and Invalid the sentence is
            // just "XXX", so the message is the bare piece, such as "3+4".
            if (type == FormulaType.Half)
            {
                return s.Replace("XXX", m_tabFormula[1]);
            }
            else if (type == FormulaType.Double)
            {
                return s.Replace("XXX", m_tabFormula[1]);
            }
            else
            {
                return s.Replace("XXX", m_tabFormula[1]);
            }
        }

        protected string GetSentence(FormulaType f)
        {
            string s = "";

            if (f == FormulaType.Half)
                s = LegacyLocalizationManager.GetWithFallback("Gym.Achievement.WhatIsTheHalf", "What is the half of XXX?");
            else if (f == FormulaType.Double)
                s = LegacyLocalizationManager.GetWithFallback("Gym.Achievement.WhatIsTheDouble", "What is the double of XXX?");
            else if (f == FormulaType.MinCoin)
                s = LegacyLocalizationManager.GetWithFallback("Gym.Achievement.MakeMoney", "Put XXX euros with as few coins as possible");
            else
                s = "XXX";

            return s;
        }

        /// <summary>
        /// Keywords are tested in this order with case-sensitive Contains, so a formula holding
        /// both HALF and DOUBLE counts as Half.
        /// </summary>
        protected FormulaType GetFormulaType()
        {
            if (m_Formula.Contains("HALF"))
                return FormulaType.Half;
            else if (m_Formula.Contains("DOUBLE"))
                return FormulaType.Double;
            else if (m_Formula.Contains("MINCOIN"))
                return FormulaType.MinCoin;
            else if (m_Formula.Contains("WHATIS"))
                return FormulaType.Operation;
            else
                return FormulaType.Invalid;
        }

        /// <summary>
        /// Works strictly left to right with no operator precedence: "2+3*4" gives (2+3)*4 = 20,
        /// not 14. Division truncates.
        /// </summary>
        protected int ComputeOperation(string tab)
        {
            string tmp = "";
            char lastoperator = '+';
            int total = 0;

            for (int i = 0; i < tab.Count(); i++)
            {
                // A leading '-' leaves an empty operand, and int.Parse of "" throws, so the string
                // cannot start with a negative number.
                if (tab[i] == '+' || tab[i] == '-' || tab[i] == '*' || tab[i] == '/')
                {
                    total = ComputeNewTotal(total, lastoperator, tmp);
                    lastoperator = tab[i];
                    tmp = "";
                }
                else
                {
                    tmp += tab[i].ToString();
                }
            }
            // The last number has no operator after it to trigger the loop, so it is applied here.
            total = ComputeNewTotal(total, lastoperator, tmp);
            return total;
        }

        /// <summary>
        /// The total starts at 0 with '+', so the first number is simply added; '/' by zero throws.
        /// </summary>
        private int ComputeNewTotal(int optotal, char lastoperator, string tmp)
        {
            if (lastoperator == '+')
                return (optotal + int.Parse(tmp));
            else if (lastoperator == '-')
                return (optotal - int.Parse(tmp));
            else if (lastoperator == '*')
                return (optotal * int.Parse(tmp));
            else if (lastoperator == '/')
                return (optotal / int.Parse(tmp));
            else
                return 0;
        }
    }
}
