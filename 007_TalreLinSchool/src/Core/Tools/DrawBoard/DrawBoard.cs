/*
 * Serializable data for a drawing board: a grid size, a colour palette, and pencils that each sit
 * at grid coordinates and carry a list of points. DrawBoardState owns the board and its pencils;
 * Clone copies every list, and each pencil too, so editing a copy leaves the source unchanged.
 * Equality compares the size, the colours in order, and the pencils sorted by coordinates, so the
 * order of the pencil list does not matter; GetHashCode keeps to this by summing pencil hashes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Utilities;
using UnityEngine;

namespace TalreLin.School.Core.Tools.DrawBoard
{
    [Serializable]
    public class DrawBoardState : IEquatable<DrawBoardState>
    {
        private const int defaultSize = 4;

        [Range(2, 10)]
        public int size = defaultSize;
        /// <summary>
        /// Starts as a copy of the static defaults, so changing one board's palette never changes
        /// the shared list or other boards.
        /// </summary>
        public List<Color> colors = new List<Color>(defaultColors);
        public List<DrawPencilState> pencils = new List<DrawPencilState>();

        public DrawBoardState Clone()
        {
            return new DrawBoardState
            {
               size = this.size,
               colors = this.colors.ToList(),
               pencils = this.pencils.Select((p) => p.Clone()).ToList()
            };
        }

        public void Clear()
        {
            size = defaultSize;
            // ToList copies the defaults for the same reason: the static list must stay untouched.
            colors = defaultColors.ToList();
            pencils = new List<DrawPencilState>();
        }

        public bool ContainsPencil(DrawPencilState pencil)
        {
            // Matches by DrawPencilState.Equals, so a different instance with the same coordinates
            // and points counts as contained.
            return this.pencils.Contains(pencil);
        }

        public DrawPencilState GetPencilFromCoordinates(Vector2Int coordinates)
        {
            // Returns null when no pencil sits at those coordinates; if several do, the first in
            // list order wins.
            return this.pencils.FirstOrDefault((p) => p.coordinates == coordinates);
        }

        private static List<Color> defaultColors = new List<Color>(){ Color.white };

        /// <summary>
        /// Orders by x, then by y: (1,5) sorts before (2,0), and (1,2) before (1,5).
        /// </summary>
        private class ComparableVector2Int : IComparable<ComparableVector2Int>
        {
            int x;
            int y;

            public ComparableVector2Int(Vector2Int v) : this(v.x, v.y) {}

            public ComparableVector2Int(int x, int y)
            {
                this.x = x;
                this.y = y;
            }

            public int CompareTo(ComparableVector2Int other)
            {
                int xResult = this.x.CompareTo(other.x);
                if (xResult != 0)
                {
                    return xResult;
                }

                return this.y.CompareTo(other.y);
            }
        }
        public bool Equals(DrawBoardState other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Sorting gives both boards the same pencil order before they are compared. OrderBy is
            // stable, so pencils sharing coordinates keep their list order and must match in that
            // order.
            return this.size == other.size
                && this.colors.SequenceEqual(other.colors)
                && this.pencils.OrderBy((p) => new ComparableVector2Int(p.coordinates))
                               .SequenceEqual(other.pencils.OrderBy((p) => new ComparableVector2Int(p.coordinates)));
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((DrawBoardState) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Colours are hashed in order; pencil hashes are summed so stroke order does not matter.
                int colorsHash = this.colors.SequenceHashCode();
                // unchecked lets the sum wrap on overflow instead of throwing.
                int pencilsHash = this.pencils != null ? this.pencils.Aggregate(0, (h, p) => h + (p != null ? p.GetHashCode() : 0)) : 0;
                // Multiplying by 397 spreads the size and colour hash before the XOR, so they do
                // not cancel each other.
                return ((this.size * 397) ^ colorsHash) * 397 ^ pencilsHash;
            }
        }
    }

    [Serializable]
    public class DrawPencilState : IEquatable<DrawPencilState>
    {
        public Vector2Int coordinates;
        public List<Vector2Int> points;

        public DrawPencilState Clone()
        {
            DrawPencilState cloned = new DrawPencilState
            {
               coordinates = this.coordinates,
               points = this.points.ToList()
            };
            return cloned;
        }

        public bool Equals(DrawPencilState other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Points are compared in order, so the same points drawn in a different sequence make
            // the pencils unequal.
            return this.coordinates.Equals(other.coordinates) && this.points.SequenceEqual(other.points);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((DrawPencilState) obj);
        }

        public override int GetHashCode()
        {
            // Uses the same fields as Equals, in order, so equal pencils always get equal hashes.
            return (this.coordinates.GetHashCode() * 397) ^ this.points.SequenceHashCode();
        }
    }

}
