using System;

namespace VALROVIA.GeometryBoard
{
    /// <summary>
    /// A sticker on the board: which one, and the peg it stands on.
    /// </summary>
    [Serializable]
    public class StickerData
    {
        public string name;
        public GeoCoordinate coordinate;

        public override bool Equals(object obj) => obj is StickerData other && name == other.name && coordinate.Equals(other.coordinate);

        public override int GetHashCode() => (name ?? "").GetHashCode() ^ coordinate.GetHashCode();
    }
}
