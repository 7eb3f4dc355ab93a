using System;

namespace VALROVIA.GeometryBoard
{
    /// <summary>
    /// A peg's place on the board, in columns (x) and rows (y).
    /// </summary>
    [Serializable]
    public struct GeoCoordinate : IEquatable<GeoCoordinate>
    {
        public int x;
        public int y;

        public GeoCoordinate(int _x, int _y)
        {
            x = _x;
            y = _y;
        }

        public bool Equals(GeoCoordinate other) => x == other.x && y == other.y;

        public override bool Equals(object obj) => obj is GeoCoordinate other && Equals(other);

        public override int GetHashCode() => x * 397 ^ y;

        public override string ToString() => "(" + x + "," + y + ")";
    }
}
