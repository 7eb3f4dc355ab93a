/*
 * Delegates the check to the scene's number-cut sandbox, which decides whether the equation for
 * the two targets is visible.
 */
using TalreLin.School.Activities.NumberCut_Sandbox;
using UnityEngine;
using VALROVIA.Achievements;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementNumberCut : AchievementComponent, IAchievementEvaluator
    {
        [SerializeField] private int m_TargetLeft;
        [SerializeField] private int m_TargetRight;
        
        public bool Evaluate()
        {
            return FindObjectOfType<ScNumberCut_Sandbox>().AchievmentEquationIsVisible(m_TargetLeft, m_TargetRight);
        }

    }
}
