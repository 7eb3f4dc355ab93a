/*
 * Produces GeometryBoardMoveDataState snapshots of the live board through the injected
 * GeometryBoardMain; restoring a snapshot is not supported.
 */
using System;
using UnityEngine;
using Zenject;
using VALROVIA.Core;

namespace TalreLin.School.Activities.GeometryBoard_Sandbox.Achievement
{
    public class GeometryBoardMoveDataStateManager : MonoBehaviour, IStateable<GeometryBoardMoveDataState>
    {
        #region Fields
        [Inject]
        private VALROVIA.GeometryBoard.GeometryBoardMain geometryBoardMain;
        #endregion
        #region Public Methods

        public void SetState(GeometryBoardMoveDataState state)
        {
            // Any call throws, so this manager's states can only be read and compared.
            throw new NotSupportedException();
        }
        public GeometryBoardMoveDataState GetState()
        {
            var state = new GeometryBoardMoveDataState();
            var data = geometryBoardMain.GetGeoBoardDataFromBoard();

            state.mapMode = data.mapMode;
            // The list is assigned by reference, so the snapshot shares the list held by the
            // returned board data.
            state.stickerDatas = data.stickerDatas;

            return state;
        }
        #endregion
    }
}
