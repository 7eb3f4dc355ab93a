/*
 * Keeps one capsule under a renderer anchor, passing its content prefab and pop callbacks to each
 * capsule, and spawns a new capsule as soon as the current one is gone.
 */
using System;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Tools.Capsule
{

	public class CapsulePoper : MonoBehaviour
	{
		public Capsule m_CapsulePrefab;
		public GameObject m_ToCreate;
		public Capsule m_CurrentCap;
		public RendererAnchor m_RA;
		public System.Action<GameObject> m_OnPop;
		public EventGO m_EvtPop;

		[Inject]
		IInstantiator instantiator;

		/// <summary>
		/// A capsule placed in the scene gets the same content and callbacks as spawned ones.
		/// </summary>
		void Awake()
		{
			if (m_CurrentCap != null) {
				m_CurrentCap.m_ToCreate = m_ToCreate;
				m_CurrentCap.m_OnPop = m_OnPop;
				m_CurrentCap.m_EvtPop = m_EvtPop;
			}
		}

		void Update()
		{
			// A destroyed capsule compares equal to null in Unity, so a replacement is made on the
			// frame after a capsule pops.
			if (m_CurrentCap == null) {
				var Cap = instantiator.InstantiatePrefabForComponent<Capsule> (m_CapsulePrefab);
				Cap.m_ToCreate = m_ToCreate;
				Cap.transform.parent = m_RA.transform;
				Cap.transform.localPosition = Vector3.zero;
				Cap.transform.localScale = Vector3.one;
				Cap.m_OnPop = m_OnPop;
				Cap.m_EvtPop = m_EvtPop;
				// Compute runs after the capsule is parented and reset, so the anchor works from
				// the new child.
				m_RA.Compute ();
				m_CurrentCap = Cap;
			}
		}
	}
}
