/*
 * Animates a sprite between two local x positions when the touchable is released, and reports the
 * state before the change through two bool events, one direct and one inverted. A toggle bumper
 * flips between up and down. A non-toggle bumper goes down, waits, and springs back up. The
 * animations run in an ActionMgr that is updated every frame.
 */
using UnityEngine;
using VALROVIA.Core.Math;

namespace TalreLin.School.Core.Tools.Bumper
{
	public class Bumper : Touchable
	{		
		[SerializeField]
		float m_ToggleWait = 0.3f;
		[SerializeField]
		bool m_IsToggleBumper;
		[SerializeField]
		bool m_IsUp;

		public SpriteRenderer m_SpriteBumper;
		public float m_XUp = -1;
		public float m_XDown;
		float m_LastClickTime = 0;
		float m_DelayBetweenClick = 0;
		public Eventbool m_EvtOnSwitch;
		public Eventbool m_EvtOnSwitchInvt;

		ActionMgr m_ActionMgr = new ActionMgr ();

		void Start() {
			m_ActionMgr.Start ();
		}

		void Update() {
			m_ActionMgr.Update ();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy ();
			m_ActionMgr.Clear ();
		}

		public bool IsUp() {
			return m_IsUp;
		}

		/// <summary>
		/// Both events get the state as it was before this release, because m_IsUp changes only
		/// after they are invoked.
		/// </summary>
		public override void OnTouchUp ()
		{
			base.OnTouchUp ();

			if (Time.time < m_LastClickTime + m_DelayBetweenClick) {
				return;
			}

			if (m_EvtOnSwitch != null) {
				m_EvtOnSwitch.Invoke (m_IsUp);
			}

			if (m_EvtOnSwitchInvt != null) {
				m_EvtOnSwitchInvt.Invoke (!m_IsUp);
			}

			// Clearing cancels any animation still running, so a new press restarts from the
			// sprite's current position.
			m_ActionMgr.Clear ();			
			if (m_IsToggleBumper) {
				// m_IsUp is passed as the go-down flag, so an up bumper moves to m_XDown and a
				// down bumper moves to m_XUp, with an elastic finish.
				m_ActionMgr.Add (CreateMovement (m_IsUp, true));
				m_IsUp = !m_IsUp;				

			} else {
				// The press goes down linearly, holds for m_ToggleWait seconds, then bounces back
				// to m_XUp.
				ActionSerie SSer = new ActionSerie ();
				SSer.AddAction (CreateMovement (true, false));
				SSer.AddAction (new ActionWait (m_ToggleWait));
				SSer.AddAction (CreateMovement (false, true));
				m_ActionMgr.Add (SSer);
			}
		}

		/// <summary>
		/// Builds a 0.5-second local-position move that changes only x and keeps the sprite's
		/// current y and z.
		/// </summary>
		ActionMoveGameObject CreateMovement(bool _GoDown, bool _DoBounce) {
			float X = m_XUp;
			if (_GoDown) {
				X = m_XDown;
			}
			Vector3 V = m_SpriteBumper.transform.localPosition;
			V.x = X;
			var ease = Ease.Linear;
			if (_DoBounce) {
				ease = Ease.ElasticOut;
			}

			var ActTMP = new ActionMoveGameObject (m_SpriteBumper.gameObject, ease, V, 0.5f);
			ActTMP.m_AffectLocalPosition = true;
			return ActTMP;
		}
	}
}
