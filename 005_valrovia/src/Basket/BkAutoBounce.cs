/*
 * Plays two 0.8 s feedback effects on a GameObject: a decaying scale wobble started by StartBounce
 * and a decaying z-rotation shake started by StartNoNo. Both share m_StartTime, so starting one
 * restarts the other's timing if it is running.
 */
using UnityEngine;
using Zenject;


namespace VALROVIA.Basket
{
	public class BkAutoBounce : MonoBehaviour
	{
		// 内部変数.
		Vector3		m_StartScale		= Vector3.one;
		float		m_TimeBounceLength	= 0.8f;
		float		m_BounceStrength	= 0.6f;
		float		m_NoNoStrength		= 45f;
		float		m_StartTime;
		bool		m_DoBounce			= false;
		bool		m_DoNoNo			= false;
		

		
		void Start()
		{
			// The rest scale is captured at Start; CopyScale recaptures it after the scale has
			// been changed elsewhere.
			m_StartScale = transform.localScale;
		}

		void Update()
		{
			if(m_DoBounce)
			{
				Vector3 NewScale = Vector3.one;
				float Now = Time.time - m_StartTime;
				if( Now > m_TimeBounceLength)
				{
					m_DoBounce = false;
					// After the last frame the scale snaps back to the saved rest scale.
					NewScale = m_StartScale;
				}
				else
				{
					// The sine completes about 3.5 cycles in 0.8 s, and the exp term decays to
					// about 0.05 by the end. Example: at 0.057 s the sine is 1 and the decay about
					// 0.81, giving a ratio of about 1.48. z scale stays 1.
					float Ratio = 1 + m_BounceStrength * Mathf.Sin(Now * 7 * 3.14f / m_TimeBounceLength) * Mathf.Exp(-Now / m_TimeBounceLength * 3);
					NewScale = new Vector3(m_StartScale.x * Ratio, m_StartScale.y * Ratio, 1);
				}
				gameObject.transform.localScale = NewScale;
			}
			if(m_DoNoNo)
			{
				Vector3 Angle = Vector3.zero;
				float Now = Time.time - m_StartTime;
				if( Now > m_TimeBounceLength)
				{
					// Angle stays zero here, so the final frame resets the rotation.
					m_DoNoNo = false;
				}
				else
				{
					// The result is in degrees: m_StartScale.x times (1 plus a decaying swing of
					// up to 45).
					float z = m_StartScale.x * (1 + m_NoNoStrength * Mathf.Sin(Now * 7 * 3.14f / m_TimeBounceLength) * Mathf.Exp(-Now / m_TimeBounceLength * 3));
					Angle = new Vector3(0, 0, z);
				}
				gameObject.transform.eulerAngles = Angle;
			}
		}
		public void CopyScale()
		{
			m_StartScale = transform.localScale;
		}
		public void StartBounce()
		{
			m_DoBounce = true;
			m_StartTime = Time.time;
		}
		public void StartNoNo()
		{
			m_DoNoNo = true;
			m_StartTime = Time.time;
		}

	}
}
