/*
 * Apple basket item whose sprite leans as the basket moves. FX_BasketMove sets a clamped target
 * angle, and each ManualUpdate eases the tilt halfway toward that angle, unless the item is held.
 */
using UnityEngine;

namespace VALROVIA.Basket {
    public class ApItemApple : BkItemBase {
	
		private float m_MaxTiltDegree = 40;

		public GameObject m_Sprite;

		private float m_Tilt = 0;
		private float m_TiltTarget = 0;

		public	SpriteRenderer m_SpriteApple;
		public	SpriteRenderer m_SpriteAppleShadow;
		public	SpriteRenderer m_SpriteAppleGrowing;
		public  SpriteRenderer m_SpriteGroundShadow;

		public override string GetModelNameStr()
		{
			return "Apple";
		}

        public override void ManualUpdate ()
		{
			if (m_SpriteApple) 
			{
				if (m_SpriteGroundShadow != null) { m_SpriteGroundShadow.color = new Color(1,1,1,0); }

				// Each call halves the gap: going from 0 toward 20 gives 10, then 15, then 17.5,
				// and the tilt snaps to the target once it is within 0.01 degree.
				if(!m_IsInHand && m_Tilt!=m_TiltTarget) 
				{
					SmallTilt(m_Tilt*0.5f+m_TiltTarget*0.5f);
					if(Mathf.Abs(m_Tilt-m_TiltTarget)<0.01f){ m_Tilt=m_TiltTarget;}
				}
			}

		}

		public void SmallTilt(float _AngleDegree) 
		{
			if(m_Sprite!=null) 
			{
				m_Tilt = Mathf.Clamp(_AngleDegree,-m_MaxTiltDegree,m_MaxTiltDegree);
				Vector3 angle = new Vector3(0,0,m_Tilt);
				m_Sprite.transform.eulerAngles = angle;
			}

		}

		public override void FX_BasketMove(float Dx)
		{
			// A Dx of 0.5 gives 20 degrees; a Dx of 2 gives 80, which is clamped to 40.
			m_TiltTarget = Mathf.Clamp(Dx*40,-m_MaxTiltDegree,m_MaxTiltDegree);
		}
    }
}
