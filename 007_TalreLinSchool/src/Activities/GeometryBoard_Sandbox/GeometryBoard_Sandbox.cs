/*
 * Sandbox controller for the geometry board; all behaviour is inherited from
 * ActivitySandboxController and configured by GeometryBoardSandboxConfig.
 */
using UnityEngine;
using Zenject;
using TalreLin.Math.Sandbox;
using VALROVIA.GeometryBoard;
using TalreLin.School.Core.Activities.Sandbox;
using VALROVIA.FractionTool.Grid;

namespace TalreLin.School.Activities.GeometryBoard_Sandbox
{
    public class GeometryBoard_Sandbox : ActivitySandboxController<GeometryBoardSandboxConfig>
    {

    }
}
