/*
 * Builds, in the constructor, one parallel group that plays only when a deal subtraction with a
 * nonzero cost exists. Each subtraction object, and each bottom-line card, slides with easeOutBack
 * over 0.35 s from m_SubstractionBullStartingPos back to its current local position. In columns
 * with no card, each item is instead pushed to z 100 and later restored. Objects jump to their
 * start positions at construction, not at StartAction, and StartAction and Update_LL only forward
 * to the group.
 */
using UnityEngine;
using Zenject;
using VALROVIA.Core.Math;

namespace VALROVIA.Basket
{
	public class BkActionShowSubtract : ActionBase
	{
		// メンバー変数.
		private ActionParallel animationAction = new ActionParallel();

		// パブリックメソッド.
		public BkActionShowSubtract(BkBasket2 basket)
		{
			var animationTime = 0.35f;
			
			// With no subtraction or a zero cost nothing is added, and animationAction stays
			// empty.
			if(basket.m_DealSubstraction != null && basket.m_DealSubstraction.m_Cost != 0 )
			{
				ActionParallel group = new ActionParallel();
				
				// Deal substraction
				for(int idx1 = 0; idx1 < basket.m_ACaisseSubstract.Length ; ++idx1)
				{
					// The target is read before the object is moved to the start position; in the
					// other order the slide would end where it began.
					Vector3 targetPosition = basket.m_ACaisseSubstract[idx1].transform.localPosition;
					
					basket.m_ACaisseSubstract[idx1].transform.localPosition = basket.m_SubstractionBullStartingPos;
					
					ActionMoveGameObject moveAction = new ActionMoveGameObject(basket.m_ACaisseSubstract[idx1], Ease.easeOutBack, targetPosition, animationTime);
					// Local position is used, so both the start and the target are in the parent's
					// space.
					moveAction.m_AffectLocalPosition = true;
					group.AddAction(moveAction);
				}
				
				// All the number of the columns
				for (int i = 0 ; i < BkLevel.Inst.m_TrayMgr.m_NbColumn ; ++i)
				{
					// Bottom Tray
					BkTray tray = BkLevel.Inst.m_TrayMgr.GetTray(i,BkLevel.LineBottom);
				
					// GameObject of the card
					GameObject goCard = tray.m_GOCard;
					
					// Unity object truthiness: a missing or destroyed card counts as false and
					// takes the per-item branch.
					if( goCard )
					{
						// Number tray + regroup / friezes
						Vector3 targetPosition = goCard.transform.localPosition;
						
						goCard.transform.localPosition = basket.m_SubstractionBullStartingPos;
				
						ActionMoveGameObject moveAction = new ActionMoveGameObject(goCard, Ease.easeOutBack, targetPosition, animationTime);
						moveAction.m_AffectLocalPosition = true;
						group.AddAction(moveAction);
					}
					else
					{
						// Individual value
						int nbItems = tray.m_TrayItemMgr.CountNbItem();

						for(int j = 0 ; j < nbItems ; ++j)
						{
							// The constructor of DesactivateThenActivate already pushes the item
							// to z 100, so it is hidden from this point on.
							DesactivateThenActivate move = new DesactivateThenActivate(tray.m_TrayItemMgr.GetItem(j).m_GO,animationTime);
							group.AddAction(move);
						}
					}
				}

				animationAction.AddAction(group);
			}
		}

		public override void StartAction()
		{
			animationAction.StartAction();
		}

		public override bool Update_LL()
		{
			return animationAction.Update_LL();
		}
	}

	/// <summary>
	/// Holds an object at z 100 from construction until m_TimeLength seconds after StartAction,
	/// then puts back the saved z. If the object is destroyed, it ends without restoring anything.
	/// </summary>
	public class DesactivateThenActivate : ActionBase
	{
		private GameObject			m_GO;
		private float				m_TimeLength;

		// メンバー変数.
		private float				m_StartTime;
		private float				m_z;

		// パブリックメソッド.
		public DesactivateThenActivate(GameObject GO, float _TimeLength)
		{
			m_GO = GO;
			// The original z is saved before the constructor overwrites it.
			m_z = m_GO.transform.localPosition.z;
			m_TimeLength = _TimeLength;

			Vector3 p = m_GO.transform.localPosition;
			p.z = 100f;
			m_GO.transform.localPosition = p;
		}
		public override void StartAction()
		{
			base.StartAction();

			m_StartTime = Time.time;
		}
		public override bool Update_LL()
		{
			if(!m_GO)
			{
				return false;
			}
			Vector3 p = m_GO.transform.localPosition;
			// Example: a length of 0.35 s started at time 2.0 keeps z at 100 through 2.35, and the
			// first frame after that restores m_z. Rewriting 100 on every frame keeps other
			// movement from bringing the object back early.
			if(Time.time - m_StartTime > m_TimeLength)
			{
				p.z = m_z;
				m_GO.transform.localPosition = p;
				return false;
			}
			p.z = 100f;
			m_GO.transform.localPosition = p;
			return true;
		}
	}
}
