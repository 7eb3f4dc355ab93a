/*
 * Spreads every item held by the transformer evenly around a circle inside its internal bounds,
 * tweening each item there with an OutBack ease in its own ActionMgr. The action keeps running
 * until that manager reports no actions left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VALROVIA.Basket
{
    public class ActionReorderTransfo : ActionBase
    {
        private BkTransfo2 m_Transfo;
        private List<Vector3> m_LPosTarget;

        private ActionMgr m_ActionMgr = new ActionMgr();

        public ActionReorderTransfo(BkTransfo2 _Transfo)
        {
            m_Transfo = _Transfo;
        }

        public override void StartAction()
        {
			BkSoundMgr.Inst.PlaySound("HandReleaseInTransfo", 0.4f);
            base.StartAction();
            int NbElement = m_Transfo.m_LItem.Count;

            Vector3 MinPos = m_Transfo.GetGlobalInternMin();
            Vector3 MaxPos = m_Transfo.GetGlobalInternMax();

            for (int i = 0; i < NbElement; i++)
            {
                BkItemBase Item = m_Transfo.m_LItem[i];
                // The radius passed is half the internal height, so bounds from y=0 to y=4 give a
                // radius of 2.
                Vector3 EndPos = BkHandFunc.PosInWheel(i, NbElement, (MaxPos.y - MinPos.y) * 0.5f);
                // Moves the wheel offset from the origin to the centre of the internal bounds.
                EndPos = EndPos + (MaxPos + MinPos) * 0.5f;
                // Places the items one unit below the transformer's max z so they sit at a fixed
                // depth inside it.
                EndPos.z = MaxPos.z - 1;

                ActionMoveGameObject Actionmove = new ActionMoveGameObject(Item.gameObject, VALROVIA.Core.Math.Ease.OutBack, EndPos, 0.5f);
                m_ActionMgr.Add(Actionmove);
            }
        }

        public override bool Update_LL()
        {
            m_ActionMgr.Update();
            return m_ActionMgr.GetNbAction() > 0;
        }
    }
}
