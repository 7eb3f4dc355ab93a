/*
 * On touch release, passes m_WhichEqt to the inspector-assigned NbrBondQuiz2's EventHideEquation.
 */
using UnityEngine;

namespace TalreLin.School.Activities.NumberBond2_Quiz
{
    public class NbrBondQuiz2_HideEqt : Touchable
    {
        [SerializeField] private NbrBondQuiz2 m_NbrBondQuiz2;
        public int m_WhichEqt;

        public override void OnTouchUp()
        {
            m_NbrBondQuiz2.EventHideEquation(m_WhichEqt);
        }
    }
}
