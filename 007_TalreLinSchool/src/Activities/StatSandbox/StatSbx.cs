/*
 * Controller for the stat sandbox scene that adds nothing of its own: ComputeConfig only passes
 * the config on to the base controller.
 */
using TalreLin.School.Core.Activities.Sandbox;
using TalreLin.School.Core.AssetLoading;
using TalreLin.School.Core.Common;
using TalreLin.School.Core.Factories.AssetFactories;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;
using TalreLin.School.Activities.StatSandbox.Storage;
using UnityEngine.SceneManagement;

namespace TalreLin.School.Activities.StatSandbox
{
	public class StatSbx : ActivitySandboxController<StatSandboxConfig>
	{
		public override void ComputeConfig(StatSandboxConfig config)
		{
			base.ComputeConfig(config);
		}
	}
}
