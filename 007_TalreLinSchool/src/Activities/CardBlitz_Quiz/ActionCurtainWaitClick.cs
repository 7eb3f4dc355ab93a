/*
 * Finishes only when the player releases the left mouse button, and ignores any release during the
 * first m_WaitMin seconds after StartAction records the start time.
 */
using UnityEngine;

namespace TalreLin.School.Activities.CardBlitz_Quiz
{
    public class ActionCurtainWaitClick : ActionBase 
    {

        public float m_StartTime;
        public float m_WaitMin;

        public ActionCurtainWaitClick(float _WaitMinimum = 0.5f)
        {
            m_WaitMin = _WaitMinimum;
        }

        public override void StartAction()
        {
            m_StartTime = Time.time;
        }

        public override bool Update_LL()  
        {
            // With the default 0.5, a click released 0.3 seconds after StartAction is ignored and
            // Update_LL keeps returning true.
            if (Time.time < (m_StartTime + m_WaitMin))
            {
                return true;
            }

            if (Input.GetMouseButtonUp(0))
            {
                return false;
            }

            return true;
        }

    }//END CLASS

}//END NAMESPACE
