/*
 * Sandbox configuration for the geometry board that sets ControlTool, ControlHelp and
 * ControlInputMode to false when constructed.
 */
using UnityEngine;
using TalreLin.Math.Sandbox;
using TalreLin.School.Core.Activities;

namespace TalreLin.School.Activities.GeometryBoard_Sandbox
{
    public class GeometryBoardSandboxConfig : ActivitySandboxConfig
    {
        #region Constructor
        public GeometryBoardSandboxConfig()
        {
            ControlTool = false;
            ControlHelp = false;
            ControlInputMode = false;
        }        
        #endregion
    }
}
