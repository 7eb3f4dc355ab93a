/*
 * Animates a carry in a subtraction between the top trays of two columns. The constructor makes
 * all state changes up front: it marks the high tray's carry as used and clones its card for a
 * fade. It also lowers that card's number, creates a "1" card, prepares the first flight and flags
 * the low tray. Update_LL runs two tracks side by side, and the action ends only when both are
 * done. One track flies the "1" in two legs and then updates the low card; the other crossfades
 * the cloned old card out and the "1" in over 2 s.
 */
using UnityEngine;
using Zenject;
using VALROVIA.Core.Math;

namespace VALROVIA.Basket
{
	public class BkActionTransfoSubtraction : ActionBase
	{
		// メンバー変数.
		float m_Duration = 0.8f;

		private int					m_Step;
		private int					m_StepMoveOne;
		private float				StartTime;
		private BkLevel 			m_Level;
		private BkTransfo2			m_Transfo;
		private BkTray				m_Tray;
		private Vector3				Decal;
		

		private SpriteRenderer[]	ASprite_OldCard;
		private SpriteRenderer[]	ASprite_TheOne;

		private GameObject			GOTheOne;
		private ActionInterpolate	m_ActionX;
		private ActionInterpolate	m_ActionY;
		private ActionInterpolate	m_ActionZ;
		private ActionInterpolate	m_ActionS;

		Vector3						StartPos;
		Vector3						EndPos;
		float						StartScale;
		float						EndScale;

		// パブリックメソッド.
		public BkActionTransfoSubtraction(BkLevel _Level, BkTransfo2 transf)
		{
			m_Level = _Level;
			m_Transfo = transf;

			m_Step = 0;
			m_StepMoveOne = 0;

			// Decal is one third of the column width along x; half of it shifts the final landing
			// point to the left.
			Decal = new Vector3(m_Level.GetCollumnWidth()/3f,0,0);
			m_Tray = m_Level.m_TrayMgr.GetTray(transf.m_ColumnPowerHigh,BkLevel.LineTop);
			m_Tray.m_CarryHasBeenUsed = true;
			// The clone sits one unit lower in z at the same place as the real card, so the old
			// value keeps showing while the real card already holds the new one.
			GameObject GOOldCard = BkBasket2.Inst.instantiator.InstantiatePrefab(m_Tray.m_GOCard);
			GOOldCard.transform.SetParent(m_Tray.m_GOCard.transform.parent);
			Vector3 Pos = m_Tray.m_GOCard.transform.position;
			Pos.z -= 1;
			GOOldCard.transform.position = Pos;
			// Example: 3 items give (3-1+10)%10 = 2, or 12 if the tray already had ten added. 0
			// items give 9, which the flag leaves unchanged.
			int Number = (m_Tray.m_TrayItemMgr.CountNbItem() - 1 + 10)%10;
			if( m_Tray.m_CarryHasAddedTen && Number < 9)
				Number += 10;
			m_Tray.ChangeCardTo(Number);

			GOTheOne = m_Tray.CreateCard(1);
			
			ASprite_OldCard = GOOldCard.GetComponentsInChildren<SpriteRenderer>(true);
			ASprite_TheOne = GOTheOne.GetComponentsInChildren<SpriteRenderer>(true);

			Prepare_StepMoveOne0();

			// The low tray is flagged after the flight is prepared; AddTenToLowCard later reads
			// that tray's m_CarryHasBeenUsed, not this flag.
			m_Level.m_TrayMgr.GetTray(transf.m_ColumnPowerLow,BkLevel.LineTop).m_CarryHasAddedTen = true;

		}
		public override void StartAction()
		{
			StartTime = Time.time;
			// The "1" card starts fully transparent, and the crossfade in
			// Update_StepChangeFirstCard raises its alpha.
			for(int i = 0 ; i < ASprite_TheOne.Length ; i++)
			{
				Color Col = ASprite_TheOne[i].color;
				Col.a = 0;
				ASprite_TheOne[i].color = Col;
			}

		}

		public override bool Update_LL()
		{
			if(m_StepMoveOne == 0)
			{
				if(!Update_StepMoveOne(0))
					m_StepMoveOne++;
			}
			else if(m_StepMoveOne == 1)
			{
				// The second flight lands the "1". The action ends once the 2 s fade has also
				// finished.
				if(!Update_StepMoveOne(1))
				{
					// The "1" is removed only after landing, and the low card's number is changed
					// at that moment.
					Object.Destroy(GOTheOne);
					AddTenToLowCard();
					m_StepMoveOne++;
				}
			}

			// The fade track advances whatever state the flight is in.
			if (m_Step == 0)
			{
				if(!Update_StepChangeFirstCard())
				{
					m_Step++;
				}
			}

			return m_Step == 0 || m_StepMoveOne < 2;
		}

		void Prepare_StepMoveOne0()
		{
			// The first leg starts at the tray's position and ends one unit lower in z than the
			// transfo. It grows to three times m_RadiusInt.
			StartPos = m_Tray.m_GO.transform.position;
			EndPos = m_Transfo.GetPos();
			EndPos.z -=1;
			StartScale = GOTheOne.transform.localScale.x;
			EndScale = m_Transfo.m_RadiusInt * 3f;

			m_ActionX = new ActionInterpolate(Ease.easeInQuad, StartPos.x, EndPos.x, m_Duration);
			m_ActionY = new ActionInterpolate(Ease.easeInOutQuad, StartPos.y, EndPos.y, m_Duration);
			m_ActionZ = new ActionInterpolate(Ease.easeOutQuad, StartPos.z, EndPos.z, m_Duration);
			m_ActionS = new ActionInterpolate(Ease.easeOutQuad, StartScale, EndScale, m_Duration);
			m_ActionX.StartAction();
			m_ActionY.StartAction();
			m_ActionZ.StartAction();
			m_ActionS.StartAction();
		}
		void Prepare_StepMoveOne1()
		{
			// The second leg starts where the first one landed and ends half a Decal (one sixth of
			// a column) left of the low tray, at the same z. It shrinks to 0.9 of this tray's
			// scale.
			StartPos = GOTheOne.transform.position;
			BkTray ThatTray = m_Level.m_TrayMgr.GetTray(m_Transfo.m_ColumnPowerLow,BkLevel.LineTop);
			EndPos = ThatTray.m_GO.transform.position;
			EndPos -= Decal * 0.5f;
			EndPos.z = StartPos.z;
			StartScale = GOTheOne.transform.localScale.x;
			EndScale = m_Tray.m_GO.transform.localScale.x * 0.9f;

			m_ActionX = new ActionInterpolate(Ease.easeInOutQuad, StartPos.x, EndPos.x, m_Duration);
			m_ActionY = new ActionInterpolate(Ease.easeInQuad, StartPos.y, EndPos.y, m_Duration);
			m_ActionZ = new ActionInterpolate(Ease.easeInQuad, StartPos.z, EndPos.z, m_Duration);
			m_ActionS = new ActionInterpolate(Ease.easeOutQuad, StartScale, EndScale, m_Duration);
			m_ActionX.StartAction();
			m_ActionY.StartAction();
			m_ActionZ.StartAction();
			m_ActionS.StartAction();
		}
		/// <summary>
		/// Example: a low tray with 4 items shows 14, or 13 if that tray had already given a carry.
		/// An empty tray that had given a carry keeps its card.
		/// </summary>
		void AddTenToLowCard()
		{
			BkTray ThatTray = m_Level.m_TrayMgr.GetTray(m_Transfo.m_ColumnPowerLow,BkLevel.LineTop);
			if(ThatTray.m_CarryHasBeenUsed)
			{
				if(ThatTray.m_TrayItemMgr.CountNbItem() != 0)
					ThatTray.ChangeCardTo(ThatTray.m_TrayItemMgr.CountNbItem() + 9);
			}
			else
				ThatTray.ChangeCardTo(ThatTray.m_TrayItemMgr.CountNbItem() + 10);
		}

		bool Update_StepMoveOne(int _Step)
		{
			// Only the x interpolation decides when a leg ends; all four share m_Duration.
			bool ret = m_ActionX.Update();
			m_ActionY.Update();
			m_ActionZ.Update();
			Vector3 Pos = GOTheOne.transform.position;
			Pos.x = m_ActionX.GetValue();
			Pos.y = m_ActionY.GetValue();
			Pos.z = m_ActionZ.GetValue();
			GOTheOne.transform.position = Pos;
			m_ActionS.Update();
			float Scale = m_ActionS.GetValue();
			GOTheOne.transform.localScale = new Vector3(Scale,Scale,1);
			// The second leg is prepared on the frame the first one ends, so it starts from the
			// exact landing point.
			if(!ret && (_Step == 0))
			{
				Prepare_StepMoveOne1();	
			}
			return ret;
		}
		bool Update_StepChangeFirstCard()
		{
			// Alpha runs from 1 to 0 over 2 s. Example: 0.5 s in, the old card has alpha 0.75 and
			// the "1" has 0.25.
			float Col = 1 - (Time.time - StartTime)/2f;
			Col = Mathf.Clamp01(Col);
			for(int i = 0 ; i < ASprite_OldCard.Length ; i++)
			{
				Color C = ASprite_OldCard[i].color;
				C.a = Col;
				
				ASprite_OldCard[i].color = C;
				C.a = 1-Col;
				// Once the "1" has been destroyed (m_StepMoveOne 2), its sprites are left alone.
				if (i < ASprite_TheOne.Length && m_StepMoveOne < 2)
				{
					ASprite_TheOne[i].color = C;
				}
			}
			if( Col > 0 )
				return true;
			// Destroys only the clone's SpriteRenderer components, so it stops drawing.
			for(int i = 0 ; i < ASprite_OldCard.Length ; i++)
				Object.Destroy(ASprite_OldCard[i]);
			return false;
		}
	}
}
