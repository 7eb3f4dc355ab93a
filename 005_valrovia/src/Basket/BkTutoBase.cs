/*
 * Tutorial hint base that registers with BkTutoMgr and shows the manager's hand after a wait. Each
 * frame, Update runs the hint's own ActionMgr until the hint is marked understood. While fewer
 * than 2 clicks are counted, it may add the subclass's ComputeAction result. SetUnderstood latches
 * to true and hides the hand.
 */
using System;
using UnityEngine;

namespace VALROVIA.Basket
{
	public class BkTutoBase : MonoBehaviour
	{
		[Serializable]
		public class Logic
		{
			public bool m_IsUnderstood = false;
		}

		public GameObject m_Hand;
		protected float m_Timer = 0f;
		protected float m_TimeStamp = 0f;
		protected ActionMgr m_ActMgr = new ActionMgr();

		public float m_TimeToWait = 10f;
		public float m_TimeRepeat = 2f;

		public Logic m_PersitantData = new Logic();

		/// <summary>
		/// Static, so a single count gates every hint instance at once.
		/// </summary>
		public static int m_NbClic = 0;
		public float m_LastClicTime = 0f;
		public bool isLaunched = false;
		void Start()
		{
			m_Hand = BkTutoMgr.Instance.m_Hand;
			m_ActMgr.Start();
			m_TimeStamp = Time.time;
			m_Timer = m_TimeToWait;
			BkTutoMgr.Instance.Register(this);
			

		}

		private void Update()
		{
			if (m_PersitantData.m_IsUnderstood) return;
			m_ActMgr.Update();
			if(m_NbClic < 2)
			{
				// While IsLaunchable is false, the clocks restart every frame, so both waits count
				// from when it turns true.
				if (!IsLaunchable())
				{
					ResetLastClicTime();
				}
				
				var diffTimeWaitingClick = Time.time - m_LastClicTime;
				// At start m_LastClicTime is 0 and m_Timer is m_TimeToWait, so by default the
				// first hint shows about 10 s after Start and not before 8 s of game time.
				if ((Time.time - m_TimeStamp > m_Timer)&& IsLaunchable() && diffTimeWaitingClick>8f)
				{
					m_Hand.gameObject.SetActive(true);
					m_LastClicTime = Time.time;
					isLaunched = true;
					m_ActMgr.Add(ComputeAction());
				}
				
			}
			
		}

		public virtual ActionBase ComputeAction()
		{
			return null;
		}

		public virtual bool IsLaunchable()
		{
			if (m_PersitantData.m_IsUnderstood) return false; //on la compte plus si déjà comprise
			return !isLaunched;			
		}

		public void ResetLastClicTime()
		{
			m_LastClicTime = Time.time;
			m_Timer = m_TimeRepeat;
			m_TimeStamp = Time.time;
		}

		public bool GetUnderstood()
		{
			return m_PersitantData.m_IsUnderstood;
		}
		public void SetUnderstood(bool b)
		{
			if (m_PersitantData.m_IsUnderstood) return; //si j'avais compris, je n'ai pas changé d'idée 
			m_PersitantData.m_IsUnderstood = b;
			ResetLastClicTime();
			if (m_PersitantData.m_IsUnderstood)
			{
				m_Hand.gameObject.SetActive(false);
				// Update runs no more actions, so a follower added by a running tap sequence goes here.
				Destroy(m_Hand.GetComponent<GUIAnchorForceFollowTransform>());
			}
		}


	}
}
