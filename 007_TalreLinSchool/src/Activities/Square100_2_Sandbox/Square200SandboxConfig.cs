/*
 * Holds the settings Square100Sbx2 reads: the three pipe flags, the pipe maximum, the box count,
 * and the smart-mode and counter options.
 */
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Activities.Sandbox;

namespace TalreLin.School.Activities.Square100_2_Sandbox
{
	/// <summary>
	/// Sandbox configuration class for the square100 scene with several boxes
	/// </summary>
	public class Square200SandboxConfig : ActivitySandboxConfig
	{
		public bool Pipe { get; set; }
        public bool Pipe1 { get; set; }
        public bool Pipe10 { get; set; }
        public int MaxValue { get; set; }
        public int NbCentaurette { get; set; }
        public bool StartSmart { get; set; }
        public bool HideSmartSwitch { get; set; }
        public bool HideCounter { get; set; }
        /// <summary>
        /// The defaults give one box in smart mode, with all pipes, the eraser, the smart switch
        /// and the counter shown. MaxValue stays 0.
        /// </summary>
        public Square200SandboxConfig()
		{
			Eraser = true;
			Pipe = true;
			Pipe1 = true;
			Pipe10 = true;
			NbCentaurette = 1;
			StartSmart = true;
			HideSmartSwitch = false;
			HideCounter = false;
		}
	}
}
