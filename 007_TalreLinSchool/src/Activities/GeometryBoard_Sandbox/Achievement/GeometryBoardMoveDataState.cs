/*
 * Snapshot of a board's map mode and stickers. Equality is decided by
 * GeometryBoardData.MoveDataEquals, after both snapshots are wrapped with ToData.
 */
using System;
using System.Collections.Generic;
using VALROVIA.GeometryBoard;
using VALROVIA.Core;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.GeometryBoard_Sandbox.Achievement
{
    [Serializable]
    public class GeometryBoardMoveDataState : IEquatable<GeometryBoardMoveDataState>, IComparable<GeometryBoardMoveDataState>
    {
        #region Fields
        public MapMode mapMode;
        public List<StickerData> stickerDatas = new List<StickerData>();
        #endregion

        #region Public Methods
        /// <summary>
        /// Ordering is not supported; any call throws.
        /// </summary>
        public int CompareTo(GeometryBoardMoveDataState other) => throw new NotSupportedException();
        public bool Equals(GeometryBoardMoveDataState other)
        {
            return ToData().MoveDataEquals(other.ToData());
        }
        public GeometryBoardData ToData()
        {
            // The new data shares this state's sticker list object rather than a copy, so a change
            // through one shows in the other.
            return new GeometryBoardData()
            {
                mapMode = mapMode,
                stickerDatas = stickerDatas,
            };
        }
        #endregion
    }
}
