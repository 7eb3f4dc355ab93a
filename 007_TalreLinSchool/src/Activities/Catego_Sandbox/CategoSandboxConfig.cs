/*
 * Options for the categorization sandbox. CategoSbx passes the six part flags to the perso lab and
 * uses Union and Intersection to show or hide their boxes. By default the eraser and both boxes
 * are enabled, and tool and input mode control are turned off.
 */
using Zenject;
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Activities.Sandbox;

namespace TalreLin.School.Activities.Catego_Sandbox
{
	
	public class CategoSandboxConfig : ActivitySandboxConfig
	{

		public bool Shape { get; set; }
		public bool Face { get; set; }
		public bool Color { get; set; }
		public bool Bras { get; set; }
		public bool Jambe { get; set; }
		public bool Ruban { get; set; }
		public bool Intersection { get; set; }
		public bool Union { get; set; }

		public CategoSandboxConfig() : base()
		{
			Eraser = true;

			Union = true;
			Intersection = true;
			ControlTool = false;
			ControlInputMode = false;

		}

	}

}
