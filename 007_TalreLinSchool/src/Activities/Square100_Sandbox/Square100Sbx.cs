/*
 * Configures a single-box sandbox scene from a Square100SandboxConfig. After the base controller
 * applies the config, it builds a list of pipe names from the three flags and passes that list and
 * the maximum value to the multi-pipe.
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

namespace TalreLin.School.Activities.Square100_Sandbox
{
	/// <summary>
	/// Class to manage square100 scene
	/// </summary>
	public class Square100Sbx : ActivitySandboxController<Square100SandboxConfig>
	{
		[SerializeField]
		private MultiPipeBase m_MPipe;

		public override void ComputeConfig(Square100SandboxConfig config)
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
			// Names are added in a fixed order, and an empty list is passed if every flag is
			// false. Unlike Square100Sbx2, no pipe settings are changed afterwards.
			MultiPipeBase.ConfigureMPipe(m_MPipe, pipeNames);
            m_MPipe.SetMaxValue(config.MaxValue);


		}
	}
}
