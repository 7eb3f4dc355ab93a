/*
 * Lays out every item of one tray: each item gets a slot from a wheel or dice pattern, sized from
 * the tray's inner height and centred on the tray's inner box. Each move is queued in a private
 * ActionMgr. StartAction queues all the moves at once. Update_LL then steps the manager until no
 * queued action is left.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using VALROVIA.Core.Math;

namespace VALROVIA.Basket
{
	public class BkActionReorderTray : ActionBase
	{
		// メンバー変数.
		private BkTray					m_Tray;
		private int						m_column;
		private BkModelBase				m_type;
		private ActionMgr				m_ActionMgr = new ActionMgr();
	
		private List<Vector3>			m_LPosTarget;


		// パブリックメソッド.
		public BkActionReorderTray(BkTray _Tray, int _currentColumn, BkModelBase _type)
		{
			m_Tray = _Tray;
			m_column = _currentColumn;
			m_type = _type;
		}

		/// <summary>
		/// sizeFactor turns the tray's inner height into the size passed to the layout helper. It
		/// is 0.45 for the dice layout, 0.5 for PlaceValueModel and 0.65 for NoomModel; the wheel
		/// layouts are used only when m_column &gt; 0. Example: an inner height of 4 in column 1 of
		/// a PlaceValueModel gives 2.
		/// </summary>
		void MooveItem(int itemNum, BkItemBase item)
		{
			var nbItem = m_Tray.m_TrayItemMgr.CountNbItem();	
			var GainMin = m_Tray.GetGlobalInternMin();
			var GainMax = m_Tray.GetGlobalInternMax();

	
			var sizeFactor = 0.45f;
			Vector3 newPos;
			// This is an exact type comparison, so a subclass of PlaceValueModel or NoomModel
			// falls through to the dice layout.
			if (m_type.GetType() == typeof(PlaceValueModel)
				&& m_column > 0)
			{
				sizeFactor = 0.5f;
				newPos = (Vector3)BkHandFunc.PosInWheel(itemNum,nbItem,(GainMax.y - GainMin.y)*sizeFactor);
			}
			else if (m_type.GetType() == typeof(NoomModel)
				&& m_column > 0)
			{
				sizeFactor = 0.65f;
				newPos = (Vector3)BkHandFunc.PosInWheel(itemNum,nbItem,(GainMax.y - GainMin.y)*sizeFactor);
				// The scale is reset to the column's item size first, so the 0.1 s tween always
				// targets half of that size rather than half of an earlier tween's result.
				item.gameObject.transform.localScale = m_type.GetItemSize(m_column);
				ActionScaleGameObject scaleAction = new ActionScaleGameObject(item.gameObject, Ease.easeOutSine, item.gameObject.transform.localScale * 0.5f, 0.1f);
				m_ActionMgr.Add(scaleAction);
			}
			else
			{
				newPos = BkHandFunc.PosInDice(itemNum, nbItem, (GainMax.y - GainMin.y)*sizeFactor);
			}
			// The helper returns an offset, so adding the midpoint of the inner box centres the
			// pattern on the tray. z starts one unit below the box's max z before SetZFromXY
			// adjusts it.
			newPos += (GainMax + GainMin) * 0.5f;
			newPos.z = GainMax.z - 1f;
			newPos = BkHandFunc.SetZFromXY(newPos);

			// Every move uses the same 0.5 s easeOutSine, and all of them run side by side inside
			// m_ActionMgr.
			ActionMoveGameObject actionTakeOBJ = new ActionMoveGameObject(item.gameObject, Ease.easeOutSine, newPos, 0.5f);
			m_ActionMgr.Add(actionTakeOBJ);
		}

		public override void StartAction()
		{
			base.StartAction();

			var nbItem = m_Tray.m_TrayItemMgr.CountNbItem();	
			var GainMin = m_Tray.GetGlobalInternMin();
			var GainMax = m_Tray.GetGlobalInternMax();

			// Index i is the item's slot in the pattern, so each item of the tray gets its own
			// position.
			for (int i = 0; i < nbItem; i++)
			{
				BkItemBase item = m_Tray.m_TrayItemMgr.GetItem(i);
				MooveItem(i, item);
			}
		}

		public override bool Update_LL()
		{
			m_ActionMgr.Update();

			// The action stays alive while m_ActionMgr still holds actions.
			return	( m_ActionMgr.GetNbAction() > 0);
		}
	}
}
