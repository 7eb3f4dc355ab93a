/*
 * Holds a full GeometryBoardData plus a flag that chooses how strictly two states are compared.
 */
using System;
using VALROVIA.GeometryBoard;

namespace TalreLin.School.Activities.GeometryBoard_Sandbox.Achievement
{
    [Serializable]
    public class GeometryBoardState : IEquatable<GeometryBoardState>, IComparable<GeometryBoardState>
    {
        #region Fields
        public bool checkCoordinateOnly;
        public GeometryBoardData data = new GeometryBoardData();
        #endregion

        #region Public Methods
        public int CompareTo(GeometryBoardState other) => throw new NotSupportedException();
        public bool Equals(GeometryBoardState other)
        {
            // The argument's flag picks the mode, not this instance's flag; with it set, only
            // coordinates are compared, through CoordEquals.
            if (other.checkCoordinateOnly)
            {
                return data.CoordEquals(other.data);
            }
            else
            {
                // Casting to object calls the virtual Equals(object), so GeometryBoardData's own
                // override is used if it has one; otherwise this is reference equality.
                return ((object)data).Equals(other.data);
            }
        }
        #endregion
    }
}
