/*
 * Checks a money formula achievement against the valuables lying loose in the scene. The formula
 * is split on '_' and its second part is the target text. For Half and Double targets, and always
 * for MinCoin, a present money machine means the placed coins must match a greedy coin split
 * exactly. Without a money machine, Half and Double compare the summed value directly. Any other
 * type compares the sum with ComputeOperation's result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Core.Tools.MoneyMachine;
using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementTextFormula : AchievementTextBase
    {
        public override bool Evaluate()
        {
            List<ValuableBase> totalCoins = FindObjectsOfType<ValuableBase>().ToList();
            int total = 0;
            // Only root-level valuables count; any valuable parented to another object is dropped
            // before summing. Each Value is cast to int, so a value of 2.5 adds 2.
            totalCoins.RemoveAll((valuable) => valuable.transform.parent != null);
            totalCoins.ForEach(x => total += (int)x.Value);

            var typeFomula = GetFormulaType();
            MoneyMachineBase moneyMachine = FindObjectOfType<MoneyMachineBase>();
            // Empty parts are dropped, so "x__10" splits into "x" and "10", and index 1 holds the
            // target text.
            var m_TabFormula = m_Formula.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            if (typeFomula == FormulaType.Half)
            {
                // Integer division applies here, so a target of 10 becomes 5 and a target of 7
                // becomes 3.
                if (moneyMachine != null)
                    return CheckForMinCoin(int.Parse(m_TabFormula[1]) / 2);
                else
                    return ComputeHalf(total, m_TabFormula[1]);
            }
            else if (typeFomula == FormulaType.Double)
            {
                if (moneyMachine != null)
                    return CheckForMinCoin(int.Parse(m_TabFormula[1]) * 2);
                else
                    return ComputeDouble(total, m_TabFormula[1]);
            }
            else if (typeFomula == FormulaType.MinCoin)
                return CheckForMinCoin(int.Parse(m_TabFormula[1]));


            if (ComputeOperation(m_TabFormula[1]) != total)
                return false;

            return true;
        }

        private bool ComputeHalf(int total, string tab)
        {
            var half = int.Parse(tab) / 2;
            if (total != half)
                return false;

            return true;
        }

        private bool ComputeDouble(int total, string tab)
        {
            if (total != int.Parse(tab) * 2)
                return false;

            return true;
        }

        /// <summary>
        /// Greedily splits an amount into the money machine's coin values, largest first, taking
        /// one coin per pass. For example, with values 2, 1 and 0.5, an input of 3.5 yields 2, 1
        /// and 0.5.
        /// </summary>
        public List<float> getSmallerCoinNumbers(float _input)
        {
            List<float> o = new List<float>();
            var m_LValue = new List<float>();
            MoneyMachineBase moneyMachine = FindObjectOfType<MoneyMachineBase>();
            if (moneyMachine != null)
            {
                m_LValue = moneyMachine.m_CoinsPrefab.LCoindsValue;
            }
            m_LValue = m_LValue.OrderByDescending(x => x).ToList();

            // With no money machine the coin list is empty; the loop stops as soon as no coin
            // value fits the remainder, so the split then falls short of the amount.
            while (_input != 0)
            {
                int countBefore = o.Count;
                for (int i = 0; i < m_LValue.Count; i++)
                {
                    if (m_LValue[i] <= _input)
                    {
                        _input = _input - m_LValue[i];
                        o.Add(m_LValue[i]);
                        break;
                    }
                }
                if (o.Count == countBefore)
                    break;
            }
            return o;
        }

        /// <summary>
        /// True only when the loose ValuableCoins match the greedy split exactly. Each split value
        /// consumes one coin with an equal original value, and no loose coin may remain afterwards.
        /// For example, with 2, 1 and 0.5 placed, a value of 3.5 consumes all three and passes; a
        /// fourth loose coin makes it fail.
        /// </summary>
        public bool CheckForMinCoin(float _value)
        {
            var m_LValue = getSmallerCoinNumbers(_value);
            // A split short of the amount (no coin value fits the remainder) is met by no coins.
            if (Mathf.Abs(m_LValue.Sum() - _value) > 0.001f)
                return false;
            var LPlacedCoins = FindObjectsOfType<ValuableCoins>().ToList();
            LPlacedCoins.RemoveAll((Bx) => Bx.transform.parent != null);
            for (int i = 0; i < m_LValue.Count; i++)
            {
                // Original values are compared with ==, so a coin counts only when its original
                // value equals the split value exactly.
                var m_Coin = LPlacedCoins.Find(x => x.GetOriginalValue() == m_LValue[i]);
                if (m_Coin != null)
                {
                    LPlacedCoins.Remove(m_Coin);
                }
                else
                    return false;
            }
            if (LPlacedCoins.Count == 0)
            {
                return true;
            }
            return false;
        }
    }
}
