/*
 * Configuration read by StatSbx. Its constructor turns ControlTool and ControlInputMode off by
 * default.
 */
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Activities.Sandbox;
using Newtonsoft.Json;
using UnityEngine;

namespace TalreLin.School.Activities.StatSandbox
{
	public class StatSandboxConfig : ActivitySandboxConfig
	{
		public StatSandboxConfig()
		{
			ControlTool = false;
			ControlInputMode = false;
		}
	}
}
