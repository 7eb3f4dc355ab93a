/*
 * Win sequence: speaks the completed operation, waits for the sentence to end, shows the OK sprite
 * on the basket, waits 0.7 s, then calls the optional win callback and finishes.
 */
using System;
using UnityEngine;

namespace VALROVIA.Basket
{

    public class BkActionFinal2 : ActionBase
    {
        private System.Action m_CallbackOnWin;
        private BkBasket2 m_Bask;

        private float m_StartTime;
        private int m_Step;
        /// <summary>
        /// Holds the id returned by SayCompleteOperation, used to poll whether that sentence is
        /// still playing.
        /// </summary>
        private int m_SentenceID = -1;

        public BkActionFinal2(BkBasket2 _Bask, System.Action _CallbackOnWin)
        {
            m_CallbackOnWin = _CallbackOnWin;
            m_Bask = _Bask;

            m_Step = 0;
        }

        public override void StartAction()
        {
            base.StartAction();
            m_SentenceID = BkBasketFunc.SayCompleteOperation(m_Bask, NbrSoundMgr.Option.WIN);
        }

        public override bool Update_LL()
        {
            base.Update_LL();
            // The steps are checked in order within one call, so the frame in which the sentence
            // ends also runs step 1 and starts the 0.7 s timer.
            if (m_Step == 0 && NbrSoundMgr.IsStillPlayingSentence(m_SentenceID) == false)
            {
                m_Step = 1;
            }

            if (m_Step == 1)
            {
                m_Bask.ShowSpriteOKOnBasket();
                m_Step = 2;
                m_StartTime = Time.time;
            }

            if (m_Step == 2)
            {
                if (Time.time > m_StartTime + 0.7f)
                {
                    // The callback is optional; the action finishes either way.
                    if (m_CallbackOnWin != null)
                        m_CallbackOnWin();
                    return false;
                }
            }

            return true;
        }
    }

}
