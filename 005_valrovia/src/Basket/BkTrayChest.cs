using UnityEngine;

namespace VALROVIA.Basket
{
    /// <summary>
    /// A tray of the result line: the items the child gathers as the answer of its column.
    /// </summary>
    public class BkTrayChest : BkTray
    {
        private int m_GoalValue;

        public BkTrayChest(string _Name, Transform _Parent, Vector3 _LocalPos, Vector3 _Size, int _Column, int _Line, int _GoalValue)
            : base(_Name, _Parent, _LocalPos, _Size, _Column, _Line)
        {
            m_GoalValue = _GoalValue;
        }

        /// <summary>
        /// The digit of the result in this column.
        /// </summary>
        public int GetGoalValue() { return m_GoalValue; }
    }
}
