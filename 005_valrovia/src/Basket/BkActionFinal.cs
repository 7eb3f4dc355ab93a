/*
 * Builds the closing sequence of an operation. All temporary cards slide into a row above the
 * basket, then shrink while flying to a vanish point. The counter then shows their combined value,
 * and after a pause the basket closes and the cards are destroyed. The total is computed while the
 * sequence is built, from each card's value weighted by its column, and the later delegate steps
 * capture it.
 */
using System;
using UnityEngine;

namespace VALROVIA.Basket
{
    public class BkActionFinal
    {
        public static ActionBase CreateFinalAction(BkBasket2 _Bask)
        {
            BkCounter Counter = _Bask.GetCurrentCounter();
            int Total2 = 0;
            ActionSerie Action = new ActionSerie();
            // Carte au milieu
            ActionParallel MidleAction = new ActionParallel();
            for (int i = 0; i < _Bask.GetNbCollumn(); i++)
            {
                Vector3 Cardpos = _Bask.m_LTemporaryCard[i].transform.position;
                // Cards are spaced 2 units apart with column 0 on the right: with 3 columns,
                // i=0,1,2 get x offsets 3, 1 and -1. They rise 3 above their y, and z steps by 0.1
                // per column.
                Vector3 EndPos = _Bask.transform.position + new Vector3(2.0f * (-i + _Bask.GetNbCollumn() * 0.5f), Cardpos.y + 3.0f, -2.0f + i * 0.1f);
                ActionMoveGameObject TmpAction = new ActionMoveGameObject(_Bask.m_LTemporaryCard[i], VALROVIA.Core.Math.Ease.InOutQuad, EndPos, 0.5f);
                // Adds the card's value times ColumnBase10 for its column, rounded to an integer.
                Total2 += Mathf.RoundToInt(_Bask.m_LTemporaryCard[i].GetComponent<BkCard>().m_Value * BkTrayMgr.ColumnBase10(i));
                MidleAction.AddAction(TmpAction);
            }
            Action.AddAction(MidleAction);
            // Totals under 10 are not spoken here.
            if(Total2 >= 10)
                NbrSoundMgr.PlayNumber(Total2, NbrSoundMgr.Option.WIN, null);
            Action.AddAction(new ActionWait(0.5f));

            // Diparition
            ActionParallel disparitionAction = new ActionParallel();
            for (int i = 0; i < _Bask.GetNbCollumn(); i++)
            {
                ActionMoveGameObject TmpAction = new ActionMoveGameObject(_Bask.m_LTemporaryCard[i], VALROVIA.Core.Math.Ease.InOutQuad, _Bask.m_FinalCardDisparition, 0.5f);
                disparitionAction.AddAction(TmpAction);

                // Shrinks x and y to a tenth while the card moves to the vanish point; z scale
                // stays 1.
                ActionScaleGameObject ActionScale = new ActionScaleGameObject(_Bask.m_LTemporaryCard[i], VALROVIA.Core.Math.Ease.InOutQuad, new Vector3(0.1f, 0.1f, 1.0f), 0.5f);
                disparitionAction.AddAction(ActionScale);
            }
            Action.AddAction(disparitionAction);

            // Apparition du resutat et disparition des cartes
            ActionDelegate ActionApparition = new ActionDelegate();
            ActionApparition.StartActionEvent += () => {
                Counter.SetNb(Total2);
                // For additions, the counter's unknown marks are cleared once the result is shown.
                if(_Bask.CurrentIsAddition())
                {
                    Counter.ClearNbUnknown();
                }
            };
            Action.AddAction(ActionApparition);
            Action.AddAction(new ActionWait(0.4f));
            // Together, the two waits give a 0.8 s pause before closing.
            Action.AddAction(new ActionWait(0.4f));
            ActionDelegate ActionClose = new ActionDelegate();
            ActionClose.StartActionEvent += () => {
                // The tutorial manager may be absent, so it is checked before its counting hint is
                // marked understood.
                if(BkTutoMgr.Instance != null)
                {
                    BkTutoMgr.Instance.m_TutoClicListPosition_Counting.SetUnderstood(true);
                }
                _Bask.Close();
                for (int i = 0; i < _Bask.m_LTemporaryCard.Count; i++)
                {
                    UnityEngine.Object.Destroy(_Bask.m_LTemporaryCard[i]);
                }
                // Clearing the list after destroying the cards leaves it empty for the next
                // operation.
                _Bask.m_LTemporaryCard.Clear();
            };
            Action.AddAction(ActionClose);

            return Action;
        }
    }
}
