/*
 * Sets up a sandbox scene with pipes and one or more NumBox100 boxes from a
 * Square200SandboxConfig. ComputeConfig first lets the base controller apply the config and then
 * chooses which pipes to show. It then either sets up the single box already in the scene, or
 * clones that box into a row. In the row every box is in smart mode, each box's own CompteurBox is
 * hidden, the clones are handed to the shared counter, and each box is linked to the next one.
 */
using TalreLin.School.Core.Activities.Sandbox;
using TalreLin.School.Core.AssetLoading;
using TalreLin.School.Core.Common;
using TalreLin.School.Core.Factories.AssetFactories;
using TalreLin.School.Core.Tools.Pipes;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;
using TalreLin.School.Core.Tools.Centinette;
using TalreLin.School.Core.Tools.NumBox;

namespace TalreLin.School.Activities.Square100_2_Sandbox
{
	/// <summary>
	/// Class to manage square100 scene
	/// </summary>
	public class Square100Sbx2 : ActivitySandboxController<Square200SandboxConfig>
	{
		[SerializeField]
		private MultiPipeBase m_MPipe;
		[SerializeField]
		private NumBox100 m_Centinette;
		[Inject]
		private IInstantiator instantiator;
		private NumBox100[] m_ACentinette;
		[SerializeField]
		private CompteurMultiBox m_CompteurMultiBox;
		
		public override void ComputeConfig(Square200SandboxConfig config)
		{
			base.ComputeConfig(config);

			List<string> pipeNames = new List<string>();
			if (config.Pipe)
			{
				pipeNames.Add("Pipe_Nums");
			}
			if (config.Pipe1)
			{
				pipeNames.Add("Pipe_Nums1");
			}
			if (config.Pipe10)
			{
				pipeNames.Add("Pipe_Nums10");
			}
            // Pipe names go in a fixed order: Pipe_Nums, Pipe_Nums1, Pipe_Nums10. When all three
            // flags are false, an empty list is passed.
            MultiPipeBase.ConfigureMPipe(m_MPipe, pipeNames);
            m_MPipe.SetMaxValue(config.MaxValue);

            if (m_MPipe != null)
            {
                foreach (PipeVlb pipe in m_MPipe.PipeList)
                {
                    pipe.CanDecomposeTenth = false;
                }
            }

            // The counter is moved to x = 100 instead of being deactivated, so its object stays
            // active.
            if (config.NbCentaurette == 1 || config.HideCounter)
			{
				m_CompteurMultiBox.transform.position = new Vector3(100f, 0f, 0f);
			}
			if (config.NbCentaurette == 1)
			{
				m_Centinette.SetSmartMode(config.StartSmart);
				if (config.HideSmartSwitch)
				{
					m_Centinette.HideSmartModeSwitch();
				}
			}
			else
			{
				// With several boxes, smart mode and the hidden switch are forced, and these
				// values are written back into the config object.
				config.HideSmartSwitch = true;
				config.StartSmart = true;
				// Widens the camera by 6 for each extra box. For example, 3 boxes give 10 + 6 × 2
				// = 22.
				Camera.main.orthographicSize = 10 + 6 * (config.NbCentaurette - 1);
				m_ACentinette = new NumBox100[config.NbCentaurette];
				// Slot 0 holds the box already in the scene. Clones fill slots 1 and up, and only
				// the clones go to AddNumbox.
				m_ACentinette[0] = m_Centinette.GetComponent<NumBox100>();
				for (int i = 1; i < config.NbCentaurette; i++)
				{
					GameObject go = instantiator.InstantiatePrefab(m_Centinette.gameObject);
					m_ACentinette[i] = go.GetComponent<NumBox100>();
					m_CompteurMultiBox.AddNumbox(m_ACentinette[i]);
				}

				for (int i = 0; i < config.NbCentaurette; i++)
				{
					GUIAnchor gUIAnchor = m_ACentinette[i].gameObject.GetComponent<GUIAnchor>();
					// Spreads the boxes across viewport x from 0.25 to 0.70. With 3 boxes, i = 0,
					// 1, 2 gives 0.25, 0.475 and 0.70.
					gUIAnchor.m_ViewportPosition.x = 0.25f + 0.45f * i / (config.NbCentaurette - 1);
					gUIAnchor.m_ViewportPosition.y = 0.04f;
					m_ACentinette[i].SetSmartMode(true);
					m_ACentinette[i].HideSmartModeSwitch();					
					m_ACentinette[i].transform.GetComponentInChildren<CompteurBox>().gameObject.SetActive(false);
				}
				
				// Chains each box to the next one, so the last box has no next box.
				for (int i = 0; i < config.NbCentaurette - 1; i++)
				{
					m_ACentinette[i].SetNextBox(m_ACentinette[i + 1]);
				}
			}
		}

		protected override void UpdateInternal()
		{
			base.UpdateInternal();
		}
	}
}
