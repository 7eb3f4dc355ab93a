/*
 * Describes a board as the ordered list of its shape types and judges equality on types alone.
 * ToData wraps each type in an ElasticData. Equals hands both wrapped boards to
 * GeometryBoardData.TypeEquals.
 */
using System;
using System.Collections.Generic;
using VALROVIA.GeometryBoard;
using UnityEngine;

namespace TalreLin.School.Activities.GeometryBoard_Sandbox.Achievement
{
    [Serializable]
    public class GeometryBoardShapeState : IEquatable<GeometryBoardShapeState>, IComparable<GeometryBoardShapeState>
    {
        #region Fields
        public List<GeometryTypes> shapeTypeList = new List<GeometryTypes>();
        #endregion

        #region Public Methods
        public bool Equals(GeometryBoardShapeState other)
        {
            GeometryBoardData ourData = ToData();
            GeometryBoardData otherData = other.ToData();
            // On a mismatch, both type lists go to the error log, each type followed by a comma,
            // before the same comparison is run again for the result.
            if (!ourData.TypeEquals(otherData))
            {
                string ourShapeType = "";
                foreach (var elasticData in ourData.elasticDatas)
                {
                    ourShapeType += $"{elasticData.geometryType.ToString()},";
                }
                string otherShapeType = "";
                foreach (var elasticData in otherData.elasticDatas)
                {
                    otherShapeType += $"{elasticData.geometryType.ToString()},";
                }
                Debug.LogError($"ShapeType [{ourShapeType}] is not equals to [{otherShapeType}]");
            }
            return ourData.TypeEquals(otherData);
        }

        public GeometryBoardData ToData()
        {
            var boardData = new GeometryBoardData();
            // Only geometryType is set on each ElasticData; its other fields stay as the
            // constructor leaves them, so the result carries nothing but types.
            foreach (var shapeType in shapeTypeList)
            {
                GeometryBoardData.ElasticData elasticData = new GeometryBoardData.ElasticData();
                elasticData.geometryType = shapeType;
                boardData.elasticDatas.Add(elasticData);
            }

            return boardData;
        }

        /// <summary>
        /// Ordering is not supported; any call throws.
        /// </summary>
        public int CompareTo(GeometryBoardShapeState other) => throw new NotSupportedException();
        #endregion
    }


}
