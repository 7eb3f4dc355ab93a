/*
 * A tutorial step that moves a hand's GUIAnchor viewport position in a straight line. With an
 * explicit start, the interpolation is built in the constructor. With only an end, the start is
 * read from the hand's position when the action starts. ComputeAction hooks the update, do and end
 * events to one ActionInterpolateVec3.
 */
using UnityEngine;
using Zenject;
using VALROVIA.Core.Math;

namespace VALROVIA.Basket
{
	public class BkActionTutoMoveAnchor : ActionTutobase
	{
		ActionInterpolateVec3 			m_ActIntV;
		float							m_Duration;

		Vector3							m_StartPos = Vector3.zero;
		Vector3							m_EndPos = Vector3.zero;

		
		public	BkActionTutoMoveAnchor(GameObject _HandAnim, Vector3 _startPos, Vector3 _endPos, float _speedFactor = 1.0f):
			base(_HandAnim) 
		{
			m_StartPos		= _startPos;
			m_EndPos		= _endPos;
			// _speedFactor is passed as the interpolation duration, so a larger value gives a
			// slower move.
			m_Duration		= _speedFactor;

			ComputeAction();

			StartActionEvent += () => 
			{
				m_ActIntV.StartAction();
				m_ActIntV.Update_LL();
			};
		}

		public BkActionTutoMoveAnchor(GameObject _HandAnim, Vector3 _endPos, float _speedFactor = 1.0f):
			base(_HandAnim) 
		{
			StartActionEvent += () => 
			{
				m_StartPos		= _HandAnim.transform.position;
				m_EndPos		= _endPos;
				m_Duration		= _speedFactor;

				ComputeAction();

				m_ActIntV.StartAction();
			};
		}

		void ComputeAction()
		{
			m_ActIntV = new ActionInterpolateVec3(Ease.linear, m_StartPos, m_EndPos, m_Duration);
			
				// Each new interpolated value is copied into the hand's GUIAnchor, and
				// DoActionEvent keeps the step running while the interpolation is running.
				m_ActIntV.m_UpdateValue += () => 
				{
					GUIAnchor an = m_Hand.GetComponent<GUIAnchor>();
					an.m_ViewportPosition = m_ActIntV.GetValue();
				};

				DoActionEvent += () => 
				{
					return m_ActIntV.Update_LL();
				};

				EndActionEvent += () => 
				{
					m_ActIntV.EndAction();
				};
		}
		
		
	}
}
