/*
 * Holds the settings Square100Sbx reads: three pipe flags and the pipe maximum.
 */
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Activities.Sandbox;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace TalreLin.School.Activities.Square100_Sandbox
{
	/// <summary>
	/// Sandbox configuration class for "square100Sandbox"
	/// </summary>
	public class Square100SandboxConfig : ActivitySandboxConfig
	{
		public bool Pipe { get; set; }
        public bool Pipe1 { get; set; }
        public bool Pipe10 { get; set; }
        public int MaxValue { get; set; }
        /// <summary>
        /// Only the eraser is turned on here. The pipe flags stay false and MaxValue stays 0 unless
        /// they are set later.
        /// </summary>
        public Square100SandboxConfig()
		{
			Eraser = true;
		}
	}
}
