/*
 * Reads and writes the whole board as a GeometryBoardState through the injected GeometryBoardMain;
 * unlike the move and shape managers, it can also restore a state.
 */
using UnityEngine;
using Zenject;
using VALROVIA.Core;

namespace TalreLin.School.Activities.GeometryBoard_Sandbox.Achievement
{
    public class GeometryBoardStateManager : MonoBehaviour, IStateable<GeometryBoardState>
    {
        #region Fields
        [Inject]
        private VALROVIA.GeometryBoard.GeometryBoardMain geometryBoardMain;
        #endregion
        #region Public Methods
        public GeometryBoardState GetState()
        {
            // checkCoordinateOnly keeps its default of false, so a state read here compares in
            // full mode when passed as the argument to Equals.
            var state = new GeometryBoardState
            {
                data = geometryBoardMain.GetGeoBoardDataFromBoard()
            };
            return state;
        }

        public void SetState(GeometryBoardState state)
        {
            geometryBoardMain.SetGeoBoardData(state.data);
        }
        #endregion
    }
}
