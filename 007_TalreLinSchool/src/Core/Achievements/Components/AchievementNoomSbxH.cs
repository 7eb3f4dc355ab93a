/*
 * Passes when the scene holds a Meuleuse whose current valuable has exactly the value m_Target.
 */
using TalreLin.School.Core.Tools.Meuleuse;
using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;
using VALROVIA.Achievements;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementNoomSbxH : AchievementComponent, IAchievementEvaluator
    {
        [SerializeField] private int m_Target;
        
        public bool Evaluate()
        {
            Meuleuse l_Meuleuse = FindObjectOfType<Meuleuse>();
            // A missing Meuleuse or an empty one yields false rather than throwing.
            if (l_Meuleuse !=null 
                && l_Meuleuse.GetValuable() != null 
                && l_Meuleuse.GetValuable().Value == m_Target)
            {
                return true;
            }
            return false;
        }
    }
}
