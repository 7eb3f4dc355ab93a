/*
 * Turns a touchable capsule into a spawned object when a drag on it ends. Explose spawns an
 * optional explosion prefab and an optional content prefab, plays an optional sound, and removes
 * the touch and visual components at once. The content prefab grows from nearly zero to its own
 * scale. When that growth ends, m_OnPop and m_EvtPop receive the new object and the capsule
 * GameObject is destroyed. Animations run through an ActionMgr updated every frame.
 */
using System;
using VALROVIA.Core.Math;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Tools.Capsule
{
	public class Capsule : MonoBehaviour
	{
		ActionMgr m_ActMgr = new ActionMgr ();

		[Inject]
		IInstantiator instantiator;

		public GameObject m_ToCreate;
		[SerializeField]
		GameObject m_Rnd;
		[SerializeField]
		Touchable m_Tch;		
		[SerializeField]
		GameObject m_Explo;
		[SerializeField]
		AudioClip m_Sound;
		public System.Action<GameObject> m_OnPop;
		public EventGO m_EvtPop;
		public float m_ZPos;

		void Awake()
		{
			// The capsule opens when a drag ends, not on a tap.
			m_Tch.m_DraggedEnd += new Action (Explose);
			m_ActMgr.Start ();
		}

		void Update()
		{
			m_ActMgr.Update ();
		}

		void Explose()
		{
			if (m_Explo != null) {
				GameObject GoExplo = instantiator.InstantiatePrefab (m_Explo);
				GoExplo.transform.position = transform.position;
				GoExplo.transform.rotation = m_Explo.transform.rotation;
			}
			if (m_ToCreate != null) {
				GameObject Go = instantiator.InstantiatePrefab (m_ToCreate);

				Vector3 V = transform.position;
				// The content appears at the capsule's x and y but on the fixed depth m_ZPos.
				V.z = m_ZPos;
				Go.transform.position = V;
				Go.transform.rotation = Quaternion.identity;

				Vector3 GoScale = Go.transform.localScale;
				// The prefab's own scale is saved before zeroing, so the grow animation ends at
				// the size the prefab was authored with.
				Go.transform.localScale = Vector3.zero;

				ActionSerie SSer = new ActionSerie ();
				var ActInt = new ActionInterpolateVec3 (Ease.Back1Out, new Vector3 (0.01f, 0.01f, 1), GoScale, 0.3f);
				ActInt.m_UpdateValue += () => {
					Go.transform.localScale = ActInt.GetValue ();
				};
				SSer.AddAction (ActInt);
				SSer.AddAction (new Action (() => { 
					if (m_OnPop != null) {						
						m_OnPop.Invoke (Go);
					}
					if(m_EvtPop != null) {
						m_EvtPop.Invoke(Go);
					}

					// The GameObject is destroyed only after the pop callbacks, so the action
					// series keeps running on it until the growth is done.
					Destroy (gameObject);

				}));
				m_ActMgr.Add (SSer);
			}
			if (m_Sound != null) {
				SoundMgr.PlaySoundOnCam (m_Sound, 0.5f, false);
			}

			// The touchable and visual are removed right away, so the capsule cannot be dragged
			// again and vanishes while the content grows.
			Destroy (m_Tch);
			Destroy (m_Rnd);
		}
	}
}
