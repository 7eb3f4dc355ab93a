/*
 * Failure sequence that walks the basket's columns one at a time. For each column it speaks the
 * column operation, marks the column with a validation sprite, and for additions may put a card on
 * the transformer, then waits 1.5 s before moving on. After the last column it shows the not-OK
 * sprite and finishes. m_Step drives the whole action and m_StepCollumn the phase of the current
 * column; StartAction resets both.
 */
using UnityEngine;

namespace VALROVIA.Basket
{
    public class BkActionFinalError : ActionBase
    {
        private BkBasket2 m_Basket;

        private int m_NbrSoundID;
        private float m_LastTime;

        private int m_Step;
        private int m_CurrentCollumn;
        private int m_StepCollumn;

        public BkActionFinalError(BkBasket2 _Bask)
        {
            m_Basket = _Bask;
        }

        public override void StartAction()
        {
            base.StartAction();
            m_NbrSoundID = -1;
            m_LastTime = 0.0f;
            m_Step = 0;
            m_CurrentCollumn = 0;
            m_StepCollumn = 0;
        }

        void ShowTransfo(int Coll)
        {
            // A card is added only for additions whose goal needs a transfer from this column and
            // whose transformer has no card yet.
            if (m_Basket.CurrentIsAddition() == true &&
                m_Basket.GetLevel().GetGoalTransfo(Coll, m_Basket.CurrentIsAddition()) > 0 &&
                m_Basket.GetCardOnTransfo(Coll) == null)
            {
                BkTransfo2 Transfo = m_Basket.GetLevel().m_TransfoMgr.GetTransfoSup(Coll);
                m_Basket.CreateCardOnTransfoForAddition(Transfo, 1);
                m_Basket.ShowSpriteValidationOnTransfo(Coll, false);
            }
        }

        public bool UpdateCollumn(int Coll)
        {
            if (m_StepCollumn == 0)
            {
                m_NbrSoundID = BkBasketFunc.SayColumnOperation(m_Basket, Coll, m_Basket.GetLTrayOrderForWriting(), 0, true);
                m_StepCollumn = 1;
            }

            if (m_StepCollumn == 1)
            {
                // An id of -1 means no sentence is playing, so the column is marked without
                // waiting.
                if (m_NbrSoundID == -1 || NbrSoundMgr.IsStillPlayingSentence(m_NbrSoundID) == false)
                {
                    m_Basket.ShowSpriteValidationOnCollumn(Coll);
                    ShowTransfo(Coll);
                    m_StepCollumn = 2;
                    m_LastTime = Time.time;
                }
            }

            if (m_StepCollumn == 2)
            {
                if (Time.time > m_LastTime + 1.5f) // Wait for a while
                {
                    return false;           // Finish action
                }                
            }

            return true;
        }

        public override bool Update_LL()
        {
            if (m_Step == 0)
            {
                // When a column's wait ends, move to the next column and restart its phase at 0;
                // after the last column, switch to the final step.
                if (UpdateCollumn(m_CurrentCollumn) == false)
                {
                    m_CurrentCollumn++;
                    if (m_CurrentCollumn >= m_Basket.GetNbCollumn())
                    {
                        m_LastTime = Time.time;
                        m_Step = 1;
                    }
                    else
                    {
                        m_StepCollumn = 0;
                    }
                }
            }

            // Runs in the same call in which the last column finished, so the not-OK sprite shows
            // without delay.
            if (m_Step == 1)
            {
                m_Basket.ShowSpriteNotOKOnBasket();
                return false;
            }
            return true;
        }
    }
}
