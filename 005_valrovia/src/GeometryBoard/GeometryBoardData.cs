using System;
using System.Collections.Generic;
using System.Linq;

namespace VALROVIA.GeometryBoard
{
    /// <summary>
    /// What is on the board: its map mode, its stickers and its elastics. The comparisons ignore
    /// the order of the lists and the peg an elastic starts from.
    /// </summary>
    [Serializable]
    public class GeometryBoardData
    {
        [Serializable]
        public class ElasticData
        {
            public GeometryTypes geometryType;
            /// <summary>
            /// The pegs the elastic goes round, in order.
            /// </summary>
            public List<GeoCoordinate> coordinates = new List<GeoCoordinate>();

            public bool CoordEquals(ElasticData other) =>
                coordinates.Count == other.coordinates.Count && !coordinates.Except(other.coordinates).Any();
        }

        public MapMode mapMode;
        public List<StickerData> stickerDatas = new List<StickerData>();
        public List<ElasticData> elasticDatas = new List<ElasticData>();

        /// <summary>
        /// Same map mode, and the same stickers on the same pegs.
        /// </summary>
        public bool MoveDataEquals(GeometryBoardData other)
        {
            return mapMode == other.mapMode && SameItems(stickerDatas, other.stickerDatas, (a, b) => a.Equals(b));
        }

        /// <summary>
        /// The same shapes, as many of each.
        /// </summary>
        public bool TypeEquals(GeometryBoardData other)
        {
            return SameItems(elasticDatas, other.elasticDatas, (a, b) => a.geometryType == b.geometryType);
        }

        /// <summary>
        /// Elastics round the same pegs, whatever their shapes are called.
        /// </summary>
        public bool CoordEquals(GeometryBoardData other)
        {
            return SameItems(elasticDatas, other.elasticDatas, (a, b) => a.CoordEquals(b));
        }

        public override bool Equals(object obj)
        {
            return obj is GeometryBoardData other && MoveDataEquals(other)
                && SameItems(elasticDatas, other.elasticDatas, (a, b) => a.geometryType == b.geometryType && a.CoordEquals(b));
        }

        public override int GetHashCode() => mapMode.GetHashCode() ^ elasticDatas.Count ^ stickerDatas.Count << 8;

        /// <summary>
        /// Each item of one list matched with its own item of the other.
        /// </summary>
        private static bool SameItems<T>(List<T> _ours, List<T> _theirs, Func<T, T, bool> _match)
        {
            if (_ours.Count != _theirs.Count)
            {
                return false;
            }
            var left = new List<T>(_theirs);
            foreach (var item in _ours)
            {
                int i = left.FindIndex(t => _match(item, t));
                if (i < 0)
                {
                    return false;
                }
                left.RemoveAt(i);
            }
            return true;
        }
    }
}
