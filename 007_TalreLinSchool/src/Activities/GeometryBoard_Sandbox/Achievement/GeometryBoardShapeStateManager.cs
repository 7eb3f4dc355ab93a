/*
 * Builds a GeometryBoardShapeState from the live board by copying each elastic's geometryType, in
 * the board's order, into a fresh list; restoring is not supported.
 */
using System;
using UnityEngine;
using Zenject;
using VALROVIA.Core;

namespace TalreLin.School.Activities.GeometryBoard_Sandbox.Achievement
{
    public class GeometryBoardShapeStateManager : MonoBehaviour, IStateable<GeometryBoardShapeState>
    {
        #region Fields
        [Inject]
        private VALROVIA.GeometryBoard.GeometryBoardMain geometryBoardMain;
        #endregion

        #region Public Methods
        public GeometryBoardShapeState GetState()
        {
            var shapeState = new GeometryBoardShapeState();
            foreach (var elasticData in geometryBoardMain.GetGeoBoardDataFromBoard().elasticDatas)
            {
                shapeState.shapeTypeList.Add(elasticData.geometryType);
            }
            return shapeState;
        }

        public void SetState(GeometryBoardShapeState state)
        {
            // Any call throws, so shape states from this manager are only read and compared.
            throw new NotSupportedException();
        }
        #endregion
    }
}
